/*
 * Places the gameplay camera's viewport inside the screen, minus left, right and bottom borders
 * that subclasses report in pixels; the viewport reaches the top edge. SetupViewport converts
 * those borders to fractions of the current Screen size. It must therefore be called again
 * whenever the borders or the screen change. Protected accessors give subclasses the ads,
 * advertising and display services from the scene's context.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Display;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Gameplay
{
    public abstract class GameplayViewportControllerBase : MonoBehaviour
    {
        private MahjongContextBase _mahjongContext;

        public Camera GameplayCamera;

        protected abstract float LeftBorderInPixels
        {
            get;
        }

        protected abstract float RightBorderInPixels
        {
            get;
        }

        protected abstract float BottomBorderInPixels
        {
            get;
        }

        private void Awake()
        {
            if(GameplayCamera == null)
            {
                throw new ArgumentNullException("GameplayCamera");
            }
        }

        public void SetupViewport()
        {
            SetupGameplayCameraViewport();
        }

        private void SetupGameplayCameraViewport()
        {
            // On a 1000×800 screen with borders left 100, right 50 and bottom 80, the rect becomes
            // x 0.1, y 0.1, width 0.85, height 0.9.
            Rect cameraViewport = GameplayCamera.rect;
            cameraViewport.x = LeftBorderInNormalizedPercentage;
            cameraViewport.y = BottomBorderInNormalizedPercentage;
            cameraViewport.width = GamePlayWidthInNormalizedPercentage;
            cameraViewport.height = GamePlayHeightInNormalizedPercentage;
            GameplayCamera.rect = cameraViewport;
        }

        private float GamePlayWidthInNormalizedPercentage
        {
            get { return 1.0f - LeftBorderInNormalizedPercentage - RightBorderInNormalizedPercentage; }
        }

        private float GamePlayHeightInNormalizedPercentage
        {
            get { return 1.0f - BottomBorderInNormalizedPercentage; }
        }

        private float LeftBorderInNormalizedPercentage
        {
            get { return LeftBorderInPixels / Screen.width; }
        }

        private float RightBorderInNormalizedPercentage
        {
            get { return RightBorderInPixels / Screen.width; }
        }

        private float BottomBorderInNormalizedPercentage
        {
            get { return BottomBorderInPixels / Screen.height; }
        }

        protected IAdsDisplayManager AdsDisplayManager
        {
            get { return AdvertisingManager.AdsDisplayManager; }
        }

        protected IAdvertisingManager AdvertisingManager
        {
            get { return MahjongContext.AdvertisingManager; }
        }

        protected IDisplaySettings DisplaySettings
        {
            get { return MahjongContext.DisplaySettings; }
        }

        /// <summary>
        /// Found with FindObjectOfType on first use and cached once found.
        /// </summary>
        protected MahjongContextBase MahjongContext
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
