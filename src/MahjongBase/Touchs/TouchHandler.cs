/*
 * Turns short taps into tile selections. Each frame it looks only at the first touch, and a touch
 * that ends after less than 0.2 s of accumulated time counts as a tap. The tap's camera ray is
 * sphere-cast and the free tile hit nearest to the tap is chosen. If a tile is already selected, a
 * free tile of the same type is tried first, and plain selection is used only when none is found.
 * A tile receives OnFinger only while no GUI click, modal or modal window is active.
 */
using System;
using QuaneLio.MahjongBase.Context;
using UnityEngine;
using QuaneLio.MahjongBase.Game;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.MahjongBase.Models;

namespace QuaneLio.MahjongBase.Touchs
{
	public class TouchHandler : MonoBehaviour
	{
		/// <summary>
		/// Seconds the current first touch has lasted, summed from frame deltas.
		/// </summary>
		private float touchTime = 0.0f;
		
		private MahjongContextBase _mahjongContext;
		
		public Tileset Tileset;
		public Camera GameCamera;
		public GameAdapterBase GameAdapter;
		public GUIInteractionManager GUIInteractionManager;

		private float SelectionRadiusInPixels = 44f;

		private void Awake()
		{
			if (GameCamera == null)
			{
				throw new ArgumentNullException("GameCamera");
			}
			if (GameAdapter == null)
			{
				throw new ArgumentNullException("GameAdapter");
			}
			if (Tileset == null)
			{
				throw new ArgumentNullException("Tileset");
			}
			if (GUIInteractionManager == null)
			{
				throw new ArgumentNullException("GUIInteractionManager");
			}
		}

		/// <summary>
		/// On the Ended frame the tap check reads the time accumulated so far, and SetTouchTime
		/// adds nothing for that frame.
		/// </summary>
		private void Update()
		{
			Touch[] touches = Input.touches;
			if (touches.Length > 0)
			{
				Touch touch = touches[0];

				if (touch.phase == TouchPhase.Ended && IsSingleTap())
				{
					Ray ray = GameCamera.ScreenPointToRay(touch.position);
					
					// Selected is a GameObject, so this test is false both when it is null and
					// when Unity has destroyed it.
					if (!GameAdapter.Selected)
					{
						SelectTile(ray);
					}
					else
					{
						bool matchSelectionMade = TrySelectMatchTile(ray);
						
						if (!matchSelectionMade)
						{
							SelectTile(ray);
						}
					}
				}
				
				SetTouchTime(touch);				
			}
		}
		
		private void SelectTile(Ray ray)
		{
			tile nearest = null;
			float distance = float.MaxValue;
			// Distance is measured in 2D from the ray origin, which for an orthographic camera
			// lies at the tapped point, so the hit closest to the tap in screen-plane terms wins.
			RaycastHit[] allHits = Physics.SphereCastAll(ray, SelectionRadius);
			foreach (RaycastHit hit in allHits)
			{
				tile t = hit.collider.GetComponent<tile>();
				if (t)
				{
					if (!t.free)
					{
						// Don't count tiles that are obstructed
						continue;
					}
					float d = Vector2.Distance(ray.origin, hit.point);
					if (d < distance)
					{
						distance = d;
						nearest = t;
					}
				}
			}
			if (nearest)
			{
				Select(nearest);
			}
		}
		
		/// <summary>
		/// Returns true whenever a same-type candidate was found, even if Select then refuses
		/// because of GUI state. In that case plain selection is not tried.
		/// </summary>
		private bool TrySelectMatchTile(Ray ray)
		{
			bool selectionMade = false;
			tile matchingTile = null;
			tile selectedTile = GameAdapter.Selected.GetComponent<tile>();
			float distance = float.MaxValue;
			RaycastHit[] allHits = Physics.SphereCastAll(ray, SelectionRadius);
			foreach (RaycastHit hit in allHits)
			{
				tile candidate = hit.collider.GetComponent<tile>();
				if (candidate)
				{
					if (!candidate.free || candidate == selectedTile)
					{
						// Don't count tiles that are obstructed
						// Don't count the selected tile itself
						continue;
					}
					if (candidate.type == selectedTile.type)
					{
						float d = Vector2.Distance(ray.origin, hit.point);
						if (d < distance)
						{
							distance = d;
							matchingTile = candidate;
						}
					}
				}
			}
			if (matchingTile)
			{
				Select(matchingTile);
				selectionMade = true;
			}
			return selectionMade;
		}
		
		private void Select(tile tile)
		{
			if (!GUIInteractionManager.IsGUIClicked() && !GUIInteractionManager.IsModalDisplayed() && modalWindowManager.CurrentModalWindow == null)
			{
				tile.OnFinger();
			}
		}

		private bool IsSingleTap()
		{
			return touchTime < 0.2f;
		}

		/// <summary>
		/// A touch counts as 0 at Began and then gains each frame's delta, including the Began
		/// frame, until it ends or is cancelled. Three 0.05 s frames before Ended give 0.15, which
		/// is a tap.
		/// </summary>
		private void SetTouchTime(Touch touch)
		{
			if (touch.phase == TouchPhase.Began)
			{
				touchTime = 0.0f;
			}
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				touchTime += Time.deltaTime;
			}
		}

		/// <summary>
		/// World units per pixel are 2 × orthographicSize / pixelHeight. With size 5 and 1000
		/// pixels that is 0.01, so 44 pixels at scale factor 1 gives a radius of 0.44.
		/// </summary>
		private float SelectionRadius
		{
			get
			{
				float pixelWorldSize = (GameCamera.orthographicSize * 2) / GameCamera.pixelHeight;
				return pixelWorldSize * (SelectionRadiusInPixels * gameScaleFactor);
			}
		}

		private float gameScaleFactor
		{
			get { return MahjongContext.GameScaleFactor; }
		}

		private ModalWindowManager modalWindowManager
		{
			get { return MahjongContext.ModalWindowManager; }
		}

		private MahjongContextBase MahjongContext
		{
			get
			{
				if (_mahjongContext == null)
				{
					_mahjongContext = FindObjectOfType<MahjongContextBase>();
				}
				return _mahjongContext;
			}
		}
	}
}
