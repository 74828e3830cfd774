/*
 * Fits and centres the gameplay camera on the current tiles. AutoZoomCamera picks an orthographic
 * size from a boarder frame and the camera's viewport aspect ratio. CenterLayoutOnCamera moves the
 * camera to the tile set's centre while keeping its depth. Each applies its first change instantly
 * and animates later ones through iTween, which calls back by method name into the Update methods.
 */
using System;
using System.Collections;
using UnityEngine;

namespace QuaneLio.MahjongBase.Gameplay
{
    public class GameplayCameraController : MonoBehaviour
    {
        private const float PositionAnimationDurationInSeconds = 0.25f;
        private const float OrthographicSizeAnimationDurationInSeconds = 0.25f;

        /// <summary>
        /// Lower bound for the auto-zoom size; AutoZoomCamera reads .Value, which throws
        /// InvalidOperationException until this is assigned.
        /// </summary>
        public float? MinOrthographicSize;

        public Camera GamplayCamera;
        public Camera BackgroundCamera;

        /// <summary>
        /// Both flags stay false until the matching Set method first runs, so the first placement
        /// and the first zoom jump straight to their targets.
        /// </summary>
        private bool cameraPositionChanged;
        private bool cameraOrthographicSizeChanged;

        private OrthographicZoomManager orthographicZoomManager;

        private void Awake()
        {
            if(GamplayCamera == null)
            {
                throw new ArgumentNullException("GamplayCamera");
            }

            if(BackgroundCamera == null)
            {
                throw new ArgumentNullException("BackgroundCamera");
            }

            // The zoom manager must sit on the gameplay camera's own GameObject; its HasCustomZoom
            // decides whether auto zoom applies.
            orthographicZoomManager = GamplayCamera.gameObject.GetComponent<OrthographicZoomManager>();
            if(orthographicZoomManager == null)
            {
                throw new ArgumentNullException("orthographicZoomManager");
            }
        }

        public bool ShouldAutoZoomCamera()
        {
            return !orthographicZoomManager.HasCustomZoom;
        }

        public void CenterLayoutOnCamera(GameplayMetadata scene)
        {
            if(scene == null)
            {
                throw new ArgumentNullException("scene");
            }

            Vector2 center = scene.TileSetCenterPosition;
            Vector3 finalPosition = new Vector3();
            finalPosition.x = center.x;
            finalPosition.y = center.y;
            finalPosition.z = GamplayCamera.transform.position.z;

            if(ShouldAnimateCameraPositioning())
            {
                AnimateCameraPosition(GamplayCamera.transform.position, finalPosition);
            }
            else
            {
                SetCameraPosition(finalPosition);
            }
        }

        private bool ShouldAnimateCameraPositioning()
        {
            return cameraPositionChanged;
        }

        private void AnimateCameraPosition(Vector3 fromPosition, Vector3 toPosition)
        {
            var hash = new Hashtable();
            hash.Add("from", fromPosition);
            hash.Add("to", toPosition);
            // iTween invokes the method named here on this GameObject each frame with the tweened
            // Vector3, so renaming UpdateCameraPosition breaks the animation.
            hash.Add("onupdate", "UpdateCameraPosition");
            hash.Add("onupdateparams", "Vector3");
            hash.Add("time", PositionAnimationDurationInSeconds);
            hash.Add("easetype", iTween.EaseType.linear);
            iTween.ValueTo(gameObject, hash);
        }

        private void UpdateCameraPosition(Vector3 position)
        {
            SetCameraPosition(position);
        }

        private void SetCameraPosition(Vector3 position)
        {
            GamplayCamera.transform.position = position;
            cameraPositionChanged = true;
        }

        public void AutoZoomCamera(Boarder boarder)
        {
            if(boarder == null)
            {
                throw new ArgumentNullException("boarder");
            }

            // Uses the camera's viewport in pixels, so borders set on the camera rect are included
            // in the ratio.
            float aspectRatio = (Screen.width * GamplayCamera.rect.width) / (Screen.height * GamplayCamera.rect.height);

            float heightOrthographicSize;

            // Height limits the fit when the frame's height times the ratio exceeds its width.
            // With aspect 1.5, a 10×8 frame gives 12 > 10 and size 4. An 18×8 frame gives 12 < 18,
            // so the size is 9 / 1.5 = 6.
            if(boarder.Frame.height * aspectRatio > boarder.Frame.width)
            {
                heightOrthographicSize = boarder.Frame.height / 2f;
            }
            else
            {
                float widthY = boarder.Frame.width / 2f;
                heightOrthographicSize = widthY / aspectRatio;
            }

            // Keeps a board with few tiles from being zoomed in past the minimum.
            if(heightOrthographicSize < MinOrthographicSize.Value)
            {
                heightOrthographicSize = MinOrthographicSize.Value;
            }

            if(ShouldAnimatedOrthographicSizeUpdate())
            {
                AnimateCameraOrthographicSize(GamplayCamera.orthographicSize, heightOrthographicSize);
            }
            else
            {
                SetCameraOrthographicSize(heightOrthographicSize);
            }
        }

        private bool ShouldAnimatedOrthographicSizeUpdate()
        {
            return cameraOrthographicSizeChanged;
        }

        private void AnimateCameraOrthographicSize(float fromSize, float toSize)
        {
            var hash = new Hashtable();
            hash.Add("from", fromSize);
            hash.Add("to", toSize);
            // Same by-name callback as for position, so UpdateCameraOrthographicSize must keep
            // this name.
            hash.Add("onupdate", "UpdateCameraOrthographicSize");
            hash.Add("onupdateparams", "float");
            hash.Add("time", OrthographicSizeAnimationDurationInSeconds);
            hash.Add("easetype", iTween.EaseType.linear);
            iTween.ValueTo(gameObject, hash);
        }

        private void UpdateCameraOrthographicSize(float orthographicSize)
        {
            SetCameraOrthographicSize(orthographicSize);
        }

        private void SetCameraOrthographicSize(float orthographicSize)
        {
            GamplayCamera.orthographicSize = orthographicSize;
            cameraOrthographicSizeChanged = true;
        }
    }
}
