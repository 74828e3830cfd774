/*
 * Loads gameplay sprites from Unity Resources at "Sprites/{scale}/Gameplay/{filename}". It reuses
 * GUITextureProvider.MakeSuffix, so scale folders match the GUI textures. A missing asset yields
 * null.
 */
using UnityEngine;

namespace QuaneLio.MahjongBase.UIProviders
{
	public class GameSpriteProvider
	{
		public readonly int BaseScaleFactor;
		
		public GameSpriteProvider(int baseScaleFactor)
		{
			BaseScaleFactor = baseScaleFactor;
		}

		/// <summary>
		/// spritePath is appended under the Gameplay folder as given, so it may include subfolders.
		/// </summary>
		public Sprite Tile(string spritePath)
		{
			return GetGameplaySprite(spritePath);
		}

		public Sprite Shadow()
		{
			// With BaseScaleFactor 4 this loads "Sprites/4x/Gameplay/Base Tile Shadow".
			string filename = "Base Tile Shadow";
			
			return GetGameplaySprite(filename);
		}

		private Sprite GetGameplaySprite(string filename, int? finalScaleFactor = null)
		{
			return GetSprite("Gameplay", filename, finalScaleFactor);
		}

		private Sprite GetSprite(string folder, string filename, int? finalScaleFactor = null)
		{
			finalScaleFactor = finalScaleFactor.HasValue ? finalScaleFactor.Value : BaseScaleFactor;
			
			string scaleSuffix = GUITextureProvider.MakeSuffix(finalScaleFactor.Value);
			
			string path = string.Format("Sprites/{0}/{1}/{2}",
			                            scaleSuffix,
			                            folder,
			                            filename);
			
			return Resources.Load<Sprite>(path);
		}
	}
}
