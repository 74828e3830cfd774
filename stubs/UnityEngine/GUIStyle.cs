// Stand-in for Unity's GUI styling types (UnityEngine.GUIStyle, GUIStyleState, GUISkin, RectOffset, TextAnchor,
// ScaleMode): plain state. Copying a style copies everything, its name included, into new state objects.
using System;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }

		public RectOffset() { }

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left; this.right = right; this.top = top; this.bottom = bottom;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		static GUIStyle noneStyle;

		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState onActive { get; set; }
		public RectOffset border { get; set; }
		public RectOffset overflow { get; set; }
		public Vector2 contentOffset { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }

		public GUIStyle()
		{
			name = "";
			normal = new GUIStyleState();
			active = new GUIStyleState();
			onNormal = new GUIStyleState();
			onActive = new GUIStyleState();
			border = new RectOffset();
			overflow = new RectOffset();
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = CopyState(other.normal);
			active = CopyState(other.active);
			onNormal = CopyState(other.onNormal);
			onActive = CopyState(other.onActive);
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
			contentOffset = other.contentOffset;
			fontSize = other.fontSize;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		/// <summary>An empty style, shared like Unity's.</summary>
		public static GUIStyle none
		{
			get
			{
				if (noneStyle == null)
					noneStyle = new GUIStyle();
				return noneStyle;
			}
		}

		static GUIStyleState CopyState(GUIStyleState state)
		{
			return new GUIStyleState { background = state.background };
		}
	}

	/// <summary>
	/// A skin: the built-in styles label, button and window (named so), plus the named styles the host puts in
	/// customStyles. A plain class here (Unity's is an asset), so references to it are shared, never cloned.
	/// </summary>
	public class GUISkin
	{
		public GUIStyle label { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle window { get; set; }
		public GUIStyle[] customStyles { get; set; }

		public GUISkin()
		{
			label = new GUIStyle { name = "label" };
			button = new GUIStyle { name = "button" };
			window = new GUIStyle { name = "window" };
			customStyles = new GUIStyle[0];
		}

		/// <summary>The built-in or custom style of that name (case ignored, as Unity does); null if there is none.</summary>
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle style in new[] { label, button, window })
			{
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
					return style;
			}
			if (customStyles != null)
			{
				foreach (GUIStyle style in customStyles)
				{
					if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
						return style;
				}
			}
			return null;
		}
	}
}
