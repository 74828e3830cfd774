/*
 * Draws each social entry's profile picture and a red arrow to the left of the content area, at a
 * height set by that entry's progress. The constructor loads the arrow and placeholder textures
 * once from the GUITextureProvider. DrawExtras then walks the players list and draws each entry
 * with immediate-mode GUI boxes in the given content rectangle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using QuaneLio.MahjongBase.UIProviders;

namespace QuaneLio.MahjongBase.Progress
{
	public class MahjongSocialProgressView : MahjongProgressView
	{
		/// <summary>
		/// Side length of a player picture before scaling; with an inherited ScaleFactor of 2 the
		/// picture is drawn 44 by 44.
		/// </summary>
		private const float playerPictureSize = 22;
		private Texture2D progressBarRedArrow;
		private Texture2D picturePlaceholder;

		private IList<SocialProgressViewEntry> players;

		public MahjongSocialProgressView(IList<SocialProgressViewEntry> players, GUITextureProvider guiTextureProvider, float progress) : base(guiTextureProvider, progress)
		{
			this.players = players;

			InitFields(guiTextureProvider);
		}

		private void InitFields(GUITextureProvider guiTextureProvider)
		{
			progressBarRedArrow = guiTextureProvider.ImgProgressBarRedArrow();
			picturePlaceholder = guiTextureProvider.ProfilePlaceholder();
		}

		protected override void DrawExtras(Rect contentRect)
		{
			foreach (var player in players)
			{
				DrawPlayer(player, contentRect);
			}
		}

		private void DrawPlayer(SocialProgressViewEntry player, Rect contentRect)
		{
			// Entries with a null Picture are drawn with the profile placeholder instead.
			Texture2D texture = player.Picture ?? picturePlaceholder;
			
			float width = playerPictureSize * ScaleFactor;
			float height = playerPictureSize * ScaleFactor;
			// The picture's right edge ends where the arrow starts, a quarter of the content width
			// left of contentRect.x; with x 100, width 40 and a picture width of 22, the picture
			// starts at 68 and the arrow at 90.
			float x = contentRect.x - (contentRect.width * 0.25f) - width;
			// Progress 0 puts the picture's centre on the top edge of contentRect and 1 on the
			// bottom edge; with y 50, height 200, progress 0.5 and height 22, y is 139.
			float y = contentRect.y + (contentRect.height * player.Progress) - (height * 0.5f);
			
			Rect frame = new Rect(x, y, width, height);
			GUI.Box(frame, texture, GUIStyle.none);
			
			// arrow
			
			texture = progressBarRedArrow;
			
			// The arrow uses the texture's own pixel size and is not multiplied by ScaleFactor,
			// unlike the picture.
			width = progressBarRedArrow.width;
			height = progressBarRedArrow.height;
			x = contentRect.x - (contentRect.width * 0.25f);
			y = contentRect.y + (contentRect.height * player.Progress) - (height * 0.5f);
			
			frame = new Rect(x, y, width, height);
			GUI.Box(frame, texture, GUIStyle.none);
		}
	}
}
