// Stand-in for Unity's automatic GUI layout (UnityEngine.GUILayout): no layout engine; controls are stacked from the
// top left of the current window (vertical groups stack downwards, horizontal groups fill a row), each sized from
// its style (fixed size, else its background's size, else a guess from the text). FlexibleSpace takes no room.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public static class GUILayout
	{
		sealed class Group
		{
			public bool horizontal;
			public float x, y;            // origin
			public float width, height;   // room used so far
		}

		static List<Group> groups = NewRoot();

		static List<Group> NewRoot()
		{
			return new List<Group> { new Group() };
		}

		internal static void ResetState()
		{
			groups = NewRoot();
		}

		/// <summary>A window's contents start a new layout at the window origin; EndRoot gives back the previous one.</summary>
		internal static object BeginRoot()
		{
			List<Group> previous = groups;
			groups = NewRoot();
			return previous;
		}

		internal static void EndRoot(object previous)
		{
			groups = (List<Group>)previous;
		}

		public static void BeginVertical()
		{
			Begin(false);
		}

		public static void EndVertical()
		{
			End();
		}

		public static void BeginHorizontal()
		{
			Begin(true);
		}

		public static void EndHorizontal()
		{
			End();
		}

		public static void FlexibleSpace()
		{
		}

		public static void Label(string text, GUIStyle style)
		{
			Engine.GuiControl("label", Next(text, style), text, null, style);
		}

		public static bool Button(string text, GUIStyle style)
		{
			return Engine.GuiControl("button", Next(text, style), text, null, style);
		}

		static void Begin(bool horizontal)
		{
			Group parent = groups[groups.Count - 1];
			Vector2 at = Cursor(parent);
			groups.Add(new Group { horizontal = horizontal, x = at.x, y = at.y });
		}

		static void End()
		{
			if (groups.Count < 2)
				return;
			Group group = groups[groups.Count - 1];
			groups.RemoveAt(groups.Count - 1);
			Take(groups[groups.Count - 1], group.width, group.height);
		}

		static Rect Next(string text, GUIStyle style)
		{
			Group group = groups[groups.Count - 1];
			Vector2 at = Cursor(group);
			float width = style.fixedWidth, height = style.fixedHeight;
			Texture2D background = style.normal.background;
			int fontSize = style.fontSize > 0 ? style.fontSize : 12;
			if (width <= 0f)
				width = background != null ? background.width : 0.6f * fontSize * (text ?? "").Length;
			if (height <= 0f)
				height = background != null ? background.height : 1.3f * fontSize;
			Take(group, width, height);
			return new Rect(at.x, at.y, width, height);
		}

		static Vector2 Cursor(Group group)
		{
			return group.horizontal ? new Vector2(group.x + group.width, group.y) : new Vector2(group.x, group.y + group.height);
		}

		static void Take(Group group, float width, float height)
		{
			if (group.horizontal)
			{
				group.width += width;
				group.height = Math.Max(group.height, height);
			}
			else
			{
				group.height += height;
				group.width = Math.Max(group.width, width);
			}
		}
	}
}
