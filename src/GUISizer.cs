using UnityEngine;

/// <summary>
/// Lays out buttons and labels by name over the 480x320 base of GUIStyleHelper: sizes are base
/// units times Screen.width / GUIStyleHelper.BaseWidth, and every rect handed to GUI is in screen
/// pixels (no group or matrix is set, so rects drawn directly between BeginGUI and EndGUI are
/// plain screen rects).
///
/// BeginGUI picks a region of the screen; a GUIParams made from a PositionDef and a size is placed
/// inside the current region at its own PositionDef, a margin in from the edges, and the rect is
/// written back into its x, y, width and height. A GUIParams made from x, y, width and height is
/// drawn at those screen pixels as given.
///
/// Regions (W, H = screen size in pixels):
/// - corner and edge regions are a third of the width by half the height: TopLeft (0, 0),
///   Top (W/3, 0), MiddleLeft (0, H/4), MiddleCenter (W/3, H/4), BottomLeft (0, H/2),
///   BottomRight (2W/3, H/2);
/// - the level regions split the screen into three columns; the top row runs from the top of the
///   screen down to two thirds of the height (so it holds the title and back button too), the
///   bottom row is the last third.
/// Placements inside a region: TopLeft, Top, MiddleLeft, MiddleCenter, BottomLeft and BottomRight
/// as named; the Top*Level placements are centred across the region and sit on its bottom edge,
/// the Bottom*Level ones are centred across and hang from its top edge, so the two rows of level
/// buttons meet at two thirds of the height.
/// </summary>
public static class GUISizer
{
	public enum PositionDef
	{
		TopLeft,
		Top,
		MiddleLeft,
		MiddleCenter,
		BottomLeft,
		BottomRight,
		TopLeftLevel,
		TopLevel,
		TopRightLevel,
		BottomLeftLevel,
		BottomLevel,
		BottomRightLevel,

		TopCenter = Top,
		Center = MiddleCenter,
		TOP_LEFT = TopLeft,
		BOTTOM_LEFT = BottomLeft,
		BOTTOM_RIGHT = BottomRight,
	}

	/// <summary>
	/// Small 56x32 (HUD buttons and labels), Medium 120x40, Large 140x80 (campaign and level
	/// buttons, titles), Default 64x40 (back buttons), all in base units; constant_16px is 16x16
	/// screen pixels at any scale.
	/// </summary>
	public enum SizeDef
	{
		Small,
		Medium,
		Large,
		Default,
		constant_16px,

		SMALL = Small,
		MEDIUM = Medium,
	}

	/// <summary>
	/// Gap between a control and the edges of its region, in base units.
	/// </summary>
	private const float Margin = 4f;

	/// <summary>
	/// Set by BeginGUI, cleared by EndGUI; regions do not nest.
	/// </summary>
	private static PositionDef? currentRegion;

	public class GUIParams
	{
		public float x;
		public float y;
		public float width;
		public float height;
		public string text;

		/// <summary>
		/// Null for a GUIParams given in screen pixels.
		/// </summary>
		internal readonly PositionDef? Position;
		internal readonly SizeDef Size;
		/// <summary>
		/// Base-unit size given instead of a SizeDef, if any.
		/// </summary>
		internal readonly Vector2? BaseSize;

		public GUIParams(PositionDef position, SizeDef size) : this(position, size, string.Empty)
		{
		}

		public GUIParams(PositionDef position, SizeDef size, string text)
		{
			Position = position;
			Size = size;
			this.text = text;
			// Laid out at once in the region of the same name, so the fields are usable before the
			// first draw; each draw lays it out again in the current region.
			Place(this, position);
		}

		/// <summary>
		/// Width and height in base units.
		/// </summary>
		public GUIParams(PositionDef position, float width, float height, string text)
		{
			Position = position;
			BaseSize = new Vector2(width, height);
			this.text = text;
			Place(this, position);
		}

		/// <summary>
		/// A rect in screen pixels, drawn as given in any region.
		/// </summary>
		public GUIParams(float x, float y, float width, float height, string text)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.text = text;
		}
	}

	public static void BeginGUI(PositionDef region)
	{
		currentRegion = region;
	}

	public static void EndGUI()
	{
		currentRegion = null;
	}

	public static bool ButtonPressed(GUIParams guiParams)
	{
		return GUI.Button(Layout(guiParams), guiParams.text);
	}

	public static bool ButtonPressed(GUIParams guiParams, GUIStyle style)
	{
		return GUI.Button(Layout(guiParams), guiParams.text, style);
	}

	public static void MakeLabel(GUIParams guiParams, GUIStyle style)
	{
		GUI.Label(Layout(guiParams), guiParams.text, style);
	}

	/// <summary>
	/// Shows the params' text followed by extraText.
	/// </summary>
	public static void MakeLabel(GUIParams guiParams, GUIStyle style, string extraText)
	{
		GUI.Label(Layout(guiParams), guiParams.text + extraText, style);
	}

	private static float Scale
	{
		get { return Screen.width / GUIStyleHelper.BaseWidth; }
	}

	private static Rect Layout(GUIParams guiParams)
	{
		if (guiParams.Position.HasValue)
		{
			Place(guiParams, currentRegion ?? guiParams.Position.Value);
		}
		return new Rect(guiParams.x, guiParams.y, guiParams.width, guiParams.height);
	}

	/// <summary>
	/// Writes the rect of a positioned GUIParams inside the given region into its fields.
	/// </summary>
	private static void Place(GUIParams guiParams, PositionDef region)
	{
		Vector2 size = SizeInPixels(guiParams);
		Rect area = RegionRect(region);
		float margin = Margin * Scale;
		float right = area.x + area.width;
		float bottom = area.y + area.height;
		float centeredX = area.x + (area.width - size.x) * 0.5f;

		float left;
		float top;
		switch (guiParams.Position.Value)
		{
			case PositionDef.TopLeft:
				left = area.x + margin;
				top = area.y + margin;
				break;
			case PositionDef.Top:
				left = centeredX;
				top = area.y + margin;
				break;
			case PositionDef.MiddleLeft:
				left = area.x + margin;
				top = area.y + (area.height - size.y) * 0.5f;
				break;
			case PositionDef.BottomLeft:
				left = area.x + margin;
				top = bottom - size.y - margin;
				break;
			case PositionDef.BottomRight:
				left = right - size.x - margin;
				top = bottom - size.y - margin;
				break;
			case PositionDef.TopLeftLevel:
			case PositionDef.TopLevel:
			case PositionDef.TopRightLevel:
				left = centeredX;
				top = bottom - size.y - margin;
				break;
			case PositionDef.BottomLeftLevel:
			case PositionDef.BottomLevel:
			case PositionDef.BottomRightLevel:
				left = centeredX;
				top = area.y + margin;
				break;
			default: // MiddleCenter
				left = centeredX;
				top = area.y + (area.height - size.y) * 0.5f;
				break;
		}

		guiParams.x = left;
		guiParams.y = top;
		guiParams.width = size.x;
		guiParams.height = size.y;
	}

	private static Vector2 SizeInPixels(GUIParams guiParams)
	{
		if (guiParams.BaseSize.HasValue)
		{
			return guiParams.BaseSize.Value * Scale;
		}

		switch (guiParams.Size)
		{
			case SizeDef.Small:
				return new Vector2(56f, 32f) * Scale;
			case SizeDef.Medium:
				return new Vector2(120f, 40f) * Scale;
			case SizeDef.Large:
				return new Vector2(140f, 80f) * Scale;
			case SizeDef.constant_16px:
				return new Vector2(16f, 16f);
			default: // Default
				return new Vector2(64f, 40f) * Scale;
		}
	}

	private static Rect RegionRect(PositionDef region)
	{
		float w = Screen.width;
		float h = Screen.height;
		float third = w / 3f;
		float levelRowsSplit = h * 2f / 3f;

		switch (region)
		{
			case PositionDef.TopLeft:
				return new Rect(0f, 0f, third, h * 0.5f);
			case PositionDef.Top:
				return new Rect(third, 0f, third, h * 0.5f);
			case PositionDef.MiddleLeft:
				return new Rect(0f, h * 0.25f, third, h * 0.5f);
			case PositionDef.BottomLeft:
				return new Rect(0f, h * 0.5f, third, h * 0.5f);
			case PositionDef.BottomRight:
				return new Rect(third * 2f, h * 0.5f, third, h * 0.5f);
			case PositionDef.TopLeftLevel:
				return new Rect(0f, 0f, third, levelRowsSplit);
			case PositionDef.TopLevel:
				return new Rect(third, 0f, third, levelRowsSplit);
			case PositionDef.TopRightLevel:
				return new Rect(third * 2f, 0f, third, levelRowsSplit);
			case PositionDef.BottomLeftLevel:
				return new Rect(0f, levelRowsSplit, third, h - levelRowsSplit);
			case PositionDef.BottomLevel:
				return new Rect(third, levelRowsSplit, third, h - levelRowsSplit);
			case PositionDef.BottomRightLevel:
				return new Rect(third * 2f, levelRowsSplit, third, h - levelRowsSplit);
			default: // MiddleCenter
				return new Rect(third, h * 0.25f, third, h * 0.5f);
		}
	}
}
