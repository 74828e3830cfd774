// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI): nothing is rendered; each control drawn during an OnGUI
// pass is recorded by UnityStandIn.Engine (kind, screen rect, text, style, texture, enabled, depth), and a button
// returns true in the pass after the host clicked it.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin;
		// Offsets of the open groups and windows, in GUI coordinates.
		static readonly List<Vector2> groups = new List<Vector2>();

		public static Color color { get; set; }
		public static bool enabled { get; set; }
		public static Matrix4x4 matrix { get; set; }
		/// <summary>Lower is on top: controls drawn with the lowest depth win a click.</summary>
		public static int depth { get; set; }

		public static GUISkin skin
		{
			get { return currentSkin ?? defaultSkin; }
			set { currentSkin = value; }
		}

		static GUI()
		{
			ResetState();
		}

		/// <summary>Each behaviour's OnGUI starts from the defaults.</summary>
		internal static void ResetState()
		{
			color = Color.white;
			enabled = true;
			depth = 0;
			currentSkin = null;
			groups.Clear();
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Engine.GuiControl("button", position, text, null, style);
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.GuiControl("label", position, text, null, style);
		}

		public static void Label(Rect position, Texture image)
		{
			Label(position, image, skin.label);
		}

		public static void Label(Rect position, Texture image, GUIStyle style)
		{
			Engine.GuiControl("label", position, null, image, style);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Engine.GuiControl("box", position, text, null, style);
		}

		public static void Box(Rect position, Texture image, GUIStyle style)
		{
			Engine.GuiControl("box", position, null, image, style);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill, true);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			Engine.GuiControl("texture", position, null, image, null);
		}

		/// <summary>Controls drawn until EndGroup are placed relative to the group's origin (nothing is clipped).</summary>
		public static void BeginGroup(Rect position)
		{
			Vector2 origin = groups.Count > 0 ? groups[groups.Count - 1] : new Vector2(0f, 0f);
			groups.Add(new Vector2(origin.x + position.x, origin.y + position.y));
		}

		public static void EndGroup()
		{
			if (groups.Count > 0)
				groups.RemoveAt(groups.Count - 1);
		}

		/// <summary>
		/// Records the window and calls its function at once; the function's controls (GUILayout ones included) are
		/// placed relative to the window rect.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Engine.GuiControl("window", clientRect, text, null, skin.window);
			BeginGroup(clientRect);
			object layout = GUILayout.BeginRoot();
			func(id);
			GUILayout.EndRoot(layout);
			EndGroup();
			return clientRect;
		}

		/// <summary>Screen rect (GUI coordinates, y down) of a rect given in the current group.</summary>
		internal static Rect ToScreen(Rect position)
		{
			Vector2 origin = groups.Count > 0 ? groups[groups.Count - 1] : new Vector2(0f, 0f);
			return new Rect(origin.x + position.x, origin.y + position.y, position.width, position.height);
		}
	}
}
