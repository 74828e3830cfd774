using QuaneLio.MahjongBase.Context;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Gameplay
{
    /// <summary>
    /// Pinch zoom of the orthographic camera on the same GameObject. While two fingers are down,
    /// the orthographic size is scaled by the ratio of the previous finger distance to the current
    /// one, so spreading the fingers zooms in. Once the player has zoomed, HasCustomZoom stays true
    /// and the automatic fit leaves the camera alone.
    /// </summary>
    public class OrthographicZoomManager : MonoBehaviour
    {
        /// <summary>
        /// Limits relative to the size the camera had when the player first pinched (the automatic
        /// fit): zoom in up to 3 times, zoom out up to 1.5 times.
        /// </summary>
        private const float MaxZoomInFactor = 3f;
        private const float MaxZoomOutFactor = 1.5f;

        private Camera zoomedCamera;
        private float? fittedOrthographicSize;
        private float? lastPinchDistance;
        private MahjongContextBase _mahjongContext;

        public bool HasCustomZoom { get; private set; }

        private void Awake()
        {
            zoomedCamera = GetComponent<Camera>();
            if(zoomedCamera == null)
            {
                throw new ArgumentNullException("zoomedCamera");
            }
        }

        /// <summary>
        /// The first frame with two touches only records their distance; each later frame zooms by
        /// how much it changed.
        /// </summary>
        private void Update()
        {
            Touch[] touches = Input.touches;
            if(touches.Length < 2 || !IsMultiTouchEnabled)
            {
                lastPinchDistance = null;
                return;
            }

            float pinchDistance = Vector2.Distance(touches[0].position, touches[1].position);
            if(lastPinchDistance.HasValue && lastPinchDistance.Value > 0f && pinchDistance > 0f && pinchDistance != lastPinchDistance.Value)
            {
                Zoom(lastPinchDistance.Value / pinchDistance);
            }
            lastPinchDistance = pinchDistance;
        }

        private void Zoom(float ratio)
        {
            if(!fittedOrthographicSize.HasValue)
            {
                fittedOrthographicSize = zoomedCamera.orthographicSize;
            }

            float minSize = fittedOrthographicSize.Value / MaxZoomInFactor;
            float maxSize = fittedOrthographicSize.Value * MaxZoomOutFactor;
            zoomedCamera.orthographicSize = Mathf.Clamp(zoomedCamera.orthographicSize * ratio, minSize, maxSize);
            HasCustomZoom = true;
        }

        private bool IsMultiTouchEnabled
        {
            get { return MahjongContext.Application.IsMultiTouchEnabled; }
        }

        private MahjongContextBase MahjongContext
        {
            get
            {
                if(_mahjongContext == null)
                {
                    _mahjongContext = FindObjectOfType<MahjongContextBase>();
                }

                return _mahjongContext;
            }
        }
    }
}
