/*
 * Modal drawn onto a target GameObject, with Update, size, scale factor, padding, a GUIStyle and
 * back-button handling.
 */
using QuaneLio.Common.Scenes;
using UnityEngine;

namespace QuaneLio.Common.UI.API {
    public interface IModalWindowDrawer: IBackButtonListener {
        void Draw(GameObject target);
        void Update();
        float Width { get; }
        float Height { get; }
        float ScaleFactor { get; }
        float Padding { get; }
        GUIStyle ModalViewStyle { get; }
    }

}
