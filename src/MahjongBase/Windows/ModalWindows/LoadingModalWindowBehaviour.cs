/*
 * Lets iTween, which calls by method name on a GameObject, forward rotation updates to the loading
 * drawer.
 */
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    internal class LoadingModalWindowBehaviour : MonoBehaviour
    {
        public LoadingModalWindowDrawer Delegate;

        public void UpdateDegreesValue(float newValue)
        {
            this.Delegate.UpdateDegreesValue(newValue);
        }
    }
}
