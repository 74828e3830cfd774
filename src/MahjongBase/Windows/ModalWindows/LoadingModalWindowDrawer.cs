/*
 * Draws a loading window with a message and a spinner image that turns continuously. On its first
 * Draw it adds a LoadingModalWindowBehaviour to the target and starts an iTween value tween that
 * goes from 0 to 360 once per second and loops. On each update the tween calls the behaviour by
 * name, the behaviour passes the value to UpdateDegreesValue, and the next Draw rotates the image
 * by that many degrees.
 */
using QuaneLio.Common.UI.Impl;
using System.Collections;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public class LoadingModalWindowDrawer : ModalWindowDrawerBase
    {
        private readonly string message;

        private readonly Texture2D image;

        private readonly GUIStyle messageTextStyle;

        private readonly LoadingModalWindowBehaviour behaviour;

        private LoadingModalWindowBehaviour loadingModalWindowBehaviour;

        private bool started;

        private float degrees;

        public LoadingModalWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, string message, Texture2D image, GUIStyle messageTextStyle, GUIHelper guiHelper)
            : base(baseStyle, guiHelper)
        {
            this.message = message;
            this.image = image;
            this.messageTextStyle = messageTextStyle;
        }

        public override void Draw(GameObject target)
        {
            // The started flag makes sure only one behaviour component and one looping tween are
            // created, even though Draw runs again on every GUI pass.
            if (!started)
            {
                started = true;
                loadingModalWindowBehaviour = target.AddComponent<LoadingModalWindowBehaviour>();
                loadingModalWindowBehaviour.Delegate = this;
                Hashtable hashtable = new Hashtable();
                hashtable.Add("from", 0);
                hashtable.Add("to", 360);
                // The update callback is found by name on the behaviour's GameObject, so the
                // "UpdateDegreesValue" string must match the method on
                // LoadingModalWindowBehaviour.
                hashtable.Add("onupdatetarget", loadingModalWindowBehaviour.gameObject);
                hashtable.Add("onupdate", "UpdateDegreesValue");
                hashtable.Add("time", 1);
                hashtable.Add("looptype", iTween.LoopType.loop);
                iTween.ValueTo(loadingModalWindowBehaviour.gameObject, hashtable);
            }
            // The message is inset by padding on both sides, 40% of the height tall, and centred
            // at 20% of the height.
            var width = Width * ScaleFactor - 2f * Padding * ScaleFactor;
            var height = 0.4f * Height * ScaleFactor;
            var x = Width * ScaleFactor * 0.5f - width * 0.5f;
            var y = Height * ScaleFactor * 0.2f - height * 0.5f;
            Rect position = new Rect(x, y, width, height);
            GUI.Label(position, this.message, this.messageTextStyle);
            // The image is drawn at its own pixel size without scaling and centred at 55% of the
            // height. In a 320 by 300 window at scale 1, its centre sits at (160, 165).
            width = this.image.width;
            height = this.image.height;
            x = Width * ScaleFactor * 0.5f - width * 0.5f;
            y = Height * ScaleFactor * 0.55f - height * 0.5f;
            position = new Rect(x, y, width, height);
            // Rotating around the image's centre turns it in place. This changes GUI.matrix, so
            // the matrix is reset to identity right after the label, and later GUI calls are drawn
            // unrotated.
            GUIUtility.RotateAroundPivot(this.degrees, new Vector2(x + width / 2f, y + height / 2f));
            GUI.Label(position, this.image);
            GUI.matrix = Matrix4x4.identity;
        }

        /// <summary>
        /// The back button does nothing while loading.
        /// </summary>
        public override void OnBackButtonPressed()
        {
        }

        public void UpdateDegreesValue(float newValue)
        {
            this.degrees = newValue;
        }
    }
}
