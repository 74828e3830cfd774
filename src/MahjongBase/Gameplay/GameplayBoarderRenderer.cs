/*
 * Draws a quad around the tile area, sized from gameplay metadata. Setting GameplayMetadata
 * computes a new Boarder and creates the quad the first time. ShouldUpdateBoarderGameObject always
 * returns false, so later sets replace Boarder but leave the quad unchanged. The update path would
 * tween the quad's position and scale through iTween callbacks into UpdateBoarderPosition and
 * UpdateBoarderSize.
 */
using System.Collections;
using QuaneLio.MahjongBase.Models;
using UnityEngine;

namespace QuaneLio.MahjongBase.Gameplay
{
	public class GameplayBoarderRenderer : MonoBehaviour
	{
		public Material Material;
        /// <summary>
        /// Frame of the most recently set metadata, which may differ from the quad's actual size
        /// after the first set.
        /// </summary>
        public Boarder Boarder { get; private set; }

		private GameObject boarderQuad;
		private float durationInSeconds = 0.25f;
	
		private void Awake()
		{
			if (Material == null)
			{
				throw new System.ArgumentNullException("Material");
			}
		}

		public GameplayMetadata GameplayMetadata
		{
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("value");
				}
				Boarder = MakeBoarder(value);

				if (ShouldMakeBoarderGameObject())
				{
					MakeBoarderGameObject(Boarder);
				}
				else if (ShouldUpdateBoarderGameObject())
				{
					UpdateBoarderGameObject(Boarder);
				}
			}
		}
		
		/// <summary>
		/// The rect's x and y hold the tile set's center rather than a corner. The width is the
		/// horizontal distance between the corner tiles plus two tile widths. For example, top-left
		/// x -3, bottom-right x 3 and tile width 0.5 give 6 + 1 = 7; the height is computed the
		/// same way from y.
		/// </summary>
		Boarder MakeBoarder(GameplayMetadata scene)
		{
			Rect frame = new Rect(
				scene.TileSetCenterPosition.x,
				scene.TileSetCenterPosition.y, 
				Mathf.Abs(scene.BottomRightTilePositionInWorldUnits.x - scene.TopLeftTilePositionInWorldUnits.x) + 2 * scene.TilesetSizeInWorldUnits.x, 
				Mathf.Abs(scene.TopLeftTilePositionInWorldUnits.y - scene.BottomRightTilePositionInWorldUnits.y) + 2 * scene.TilesetSizeInWorldUnits.y
			);
			
			return new Boarder(frame);
		}
		
		bool ShouldMakeBoarderGameObject()
		{
			return boarderQuad == null;
		}
		
		GameObject MakeBoarderGameObject(Boarder boarder)
		{		
			boarderQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
			boarderQuad.renderer.material = Material;
			// Unity's Quad primitive is a 1×1 mesh centered on its origin, so placing it at the
			// frame center and scaling by width and height covers the frame. Assigning a Vector2
			// sets z to 0.
			boarderQuad.transform.position = new Vector2(boarder.Frame.x, boarder.Frame.y);
			boarderQuad.transform.localScale = new Vector2(boarder.Frame.width, boarder.Frame.height);
			return boarderQuad;
		}
		
		bool ShouldUpdateBoarderGameObject()
		{
			return false;
		}
		
		void UpdateBoarderGameObject(Boarder boarder)
		{
			AnimateBoarderPosition(boarderQuad.transform.position, new Vector2(boarder.Frame.x, boarder.Frame.y));
			AnimateBoarderSize(boarderQuad.transform.localScale, new Vector2(boarder.Frame.width, boarder.Frame.height));
		}
		
		/// <summary>
		/// Over 0.25 s, iTween interpolates linearly and sends each intermediate value to the
		/// method named in onupdate on this GameObject, so that string has to match the method
		/// name.
		/// </summary>
		void AnimateBoarderPosition(Vector2 fromPosition, Vector2 toPosition)
		{
			Hashtable args = new Hashtable();
			args.Add("from", fromPosition);
			args.Add("to", toPosition);
			args.Add("onupdate", "UpdateBoarderPosition");
			args.Add("onupdateparams", "Vector2");
			args.Add("time", durationInSeconds);
			args.Add("easetype", iTween.EaseType.linear);
			iTween.ValueTo(gameObject, args);
		}
		
		void AnimateBoarderSize(Vector2 fromSize, Vector2 toSize)
		{
			Hashtable args = new Hashtable();
			args.Add("from", fromSize);
			args.Add("to", toSize);
			args.Add("onupdate", "UpdateBoarderSize");
			args.Add("onupdateparams", "Vector2");
			args.Add("time", durationInSeconds);
			args.Add("easetype", iTween.EaseType.linear);
			iTween.ValueTo(gameObject, args);
		}
		
		public void UpdateBoarderPosition(Vector2 newPosition)
		{
			boarderQuad.transform.position = newPosition;
		}
		
		public void UpdateBoarderSize(Vector2 newSize)
		{
			boarderQuad.transform.localScale = newSize;
		}
	}
	
	/// <summary>
	/// Immutable holder for the frame computed in MakeBoarder.
	/// </summary>
	public class Boarder
	{
		public readonly Rect Frame;
		
		public Boarder(Rect frame)
		{
			Frame = frame;
		}
	}
}
