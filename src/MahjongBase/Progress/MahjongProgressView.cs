/*
 * Draws a vertical immediate-mode GUI progress bar that fills from the bottom, with three dragon
 * markers. Draw derives a padded content rect from the frame, paints the background and the filled
 * part, then overlays the frame texture. It then places markers at half, three quarters and the
 * full height. It ends with DrawExtras, an empty hook that subclasses can override to draw on top.
 * Textures and the scale factor are read once from the GUITextureProvider at construction.
 */
using QuaneLio.MahjongBase.UIProviders;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Progress
{
    public class MahjongProgressView : ProgressView
    {
        public const float Padding = 30f;
        public const float Width = 15f;
        public const float Height = 225f;

        protected const float ContentPaddingX = 2f;
        protected const float ContentPaddingY = 2f;

        private Texture2D progressBarBackgroundTexture;
        private Texture2D progressBarForegroundTexture;
        private Texture2D progressBarTexture;

        private Texture2D goldDragonImage;
        private Texture2D grayDragonImage;

        protected float ScaleFactor;

        public MahjongProgressView(GUITextureProvider guiTextureProvider, float progress)
            : base(progress)
        {
            if(guiTextureProvider == null)
            {
                throw new ArgumentNullException("guiTextureProvider");
            }

            InitFields(guiTextureProvider);
        }

        private void InitFields(GUITextureProvider guiTextureProvider)
        {
            progressBarTexture = guiTextureProvider.ImgProgressBar();
            progressBarForegroundTexture = guiTextureProvider.ImgProgressBarForeground();
            progressBarBackgroundTexture = guiTextureProvider.ImgProgressBarBackground();
            goldDragonImage = guiTextureProvider.LbDragon();
            grayDragonImage = guiTextureProvider.LbGrayDragon();
            ScaleFactor = guiTextureProvider.BaseScaleFactor;
        }

        public override void Draw(Rect frame)
        {
            Rect contentPaddingRect = MakeContentPaddingRect();
            Rect contentRect = MakeContentRect(frame, contentPaddingRect);

            DrawContent(contentRect);
            DrawFrame(frame);

            DrawDragon(0.5f, contentRect);
            DrawDragon(0.75f, contentRect);
            DrawDragon(1.0f, contentRect);

            DrawExtras(contentRect);
        }

        protected virtual void DrawExtras(Rect contentRect)
        {
        }

        private void DrawContent(Rect contentRect)
        {
            DrawBackgroundContent(contentRect);
            DrawForegroundContent(contentRect);
        }

        private Rect MakeContentPaddingRect()
        {
            // Padding is 2 units times ScaleFactor on each side, so width and height hold both
            // sides together. With ScaleFactor 1.5, frame (10, 20, 15, 225) gives content (13, 23,
            // 9, 219).
            var contentPadding = new Rect
            {
                x = ContentPaddingX * ScaleFactor,
                y = ContentPaddingY * ScaleFactor,
            };
            contentPadding.width = 2 * contentPadding.x;
            contentPadding.height = 2 * contentPadding.y;

            return contentPadding;
        }

        private Rect MakeContentRect(Rect frame, Rect contentPadding)
        {
            return new Rect(
                frame.x + contentPadding.x,
                frame.y + contentPadding.y,
                frame.width - contentPadding.width,
                frame.height - contentPadding.height
                );
        }
            
        private void DrawBackgroundContent(Rect contentRect)
        {
            GUI.DrawTexture(contentRect, progressBarBackgroundTexture, ScaleMode.StretchToFill, true);
        }

        private void DrawForegroundContent(Rect contentRect)
        {
            // GUI y grows downward, so the filled part is anchored at the bottom. At content
            // height 219 and Progress 0.4, the fill is 87.6 high and starts 131.4 below the top.
            var fillHeight = contentRect.height * Progress;
            var emptyHeight = contentRect.height - fillHeight;
            var currentContentRect = new Rect(
                contentRect.x,
                contentRect.y + emptyHeight,
                contentRect.width,
                fillHeight
                );
            GUI.DrawTexture(currentContentRect, progressBarForegroundTexture, ScaleMode.StretchToFill, true);
        }

        private void DrawFrame(Rect frame)
        {
            GUI.DrawTexture(frame, progressBarTexture);
        }

        private void DrawDragon(float progress, Rect contentRect)
        {
            var dragonImage = GetDragonImage(progress);
            // The marker is drawn at three quarters of its texture size, centred vertically on the
            // point that lies `progress` of the way down. Its left edge sits a quarter of its
            // width left of the content's centre line.
            float width = dragonImage.width * 0.75f;
            float height = dragonImage.height * 0.75f;
            float x = contentRect.x + contentRect.width / 2 - width * 0.25f;
            float y = contentRect.y + contentRect.height * progress - height * 0.5f;
            var rect = new Rect(x, y, width, height);
            GUI.Box(rect, dragonImage, GUIStyle.none);
        }

        private Texture2D GetDragonImage(float progress)
        {
            // The filled part starts 1 − Progress of the way down, so a marker turns gold once it
            // lies inside it. At Progress 0.4 the threshold is 0.6: the markers at 0.75 and 1.0
            // are gold and the one at 0.5 is gray. A marker exactly on the edge stays gray.
            if(progress > 1.0f - Progress)
            {
                return goldDragonImage;
            }
            return grayDragonImage;
        }
    }
}
