// Stand-in for the Unity engine's rendering types (Renderer, SpriteRenderer, Material, Texture, Texture2D, Sprite,
// TextAsset, Camera). Nothing is drawn: they hold the state the game sets, and the orthographic Camera maps
// screen points to world rays and back.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		/// <summary>Like Unity, the first read gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		Sprite shownSprite;

		public Sprite sprite
		{
			get { return shownSprite; }
			set { shownSprite = value; }
		}
	}

	public class Material : Object
	{
		Color tint = Color.white;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			tint = source.tint;
		}

		public Color color
		{
			get { return tint; }
			set { tint = value; }
		}
	}

	public class Texture : Object
	{
		internal int pixelsWide;
		internal int pixelsHigh;

		public int width { get { return pixelsWide; } }
		public int height { get { return pixelsHigh; } }
	}

	public class Texture2D : Texture
	{
		static Texture2D white;

		public Texture2D(int width, int height)
		{
			pixelsWide = width;
			pixelsHigh = height;
		}

		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4) { name = "white" };
				}
				return white;
			}
		}
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string text) { content = text; }

		public string text { get { return content; } }
	}

	/// <summary>An orthographic camera looking along +z (toward the lower floors of the board).</summary>
	public class Camera : Behaviour
	{
		float size = 5f;
		Rect viewport = new Rect(0f, 0f, 1f, 1f);

		public float orthographicSize
		{
			get { return size; }
			set { size = value; }
		}

		public Rect rect
		{
			get { return viewport; }
			set { viewport = value; }
		}

		public float pixelWidth { get { return viewport.width * Screen.width; } }
		public float pixelHeight { get { return viewport.height * Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float viewX = (position.x - viewport.x * Screen.width) / pixelWidth;
			float viewY = (position.y - viewport.y * Screen.height) / pixelHeight;
			Vector3 centre = transform.position;
			var origin = new Vector3(centre.x + (viewX * 2f - 1f) * size * aspect, centre.y + (viewY * 2f - 1f) * size, centre.z);
			return new Ray(origin, new Vector3(0f, 0f, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 centre = transform.position;
			float viewX = ((position.x - centre.x) / (size * aspect) + 1f) / 2f;
			float viewY = ((position.y - centre.y) / size + 1f) / 2f;
			return new Vector3(viewport.x * Screen.width + viewX * pixelWidth, viewport.y * Screen.height + viewY * pixelHeight, position.z - centre.z);
		}
	}
}
