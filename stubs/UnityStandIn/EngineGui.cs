// Stand-in engine facade, GUI and input part (what Unity's screen and touch panel do): the host reads what each
// OnGUI pass drew, clicks buttons, queues touches and presses the device back key.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandIn
{
	/// <summary>One control drawn in an OnGUI pass.</summary>
	public class GuiItem
	{
		public string Kind;         // "button", "label", "box", "texture", "window"
		public Rect ScreenRect;     // GUI coordinates (y down), after groups
		public string Text;         // null when the content is a texture
		public string Style;        // GUIStyle.name; null for DrawTexture
		public string Texture;      // the texture drawn; for a button its style's normal background
		public bool Enabled;        // GUI.enabled when drawn
		public int Depth;           // GUI.depth when drawn
		public float Alpha;         // GUI.color.a when drawn (a flashing control changes it)
	}

	public static partial class Engine
	{
		static List<GuiItem> guiLast = new List<GuiItem>();
		static List<GuiItem> guiPass;                     // the pass being drawn; null outside OnGUI
		static Dictionary<string, int> guiPassButtons;    // button identity -> how many drawn so far in this pass
		static bool guiClickPending;
		static Vector2 guiClickPoint;
		static string guiPressedButton;                   // identity and occurrence of the button the click hit
		static int guiPressedOccurrence;

		/// <summary>What the last completed OnGUI pass drew, in drawing order.</summary>
		public static List<GuiItem> Gui
		{
			get { return guiLast; }
		}

		/// <summary>
		/// A click at a GUI point (y down). The winner is chosen from the last pass: among the enabled buttons containing
		/// the point, the lowest depth, then the last drawn. The same button returns true in the next pass if it is
		/// still enabled.
		/// </summary>
		public static void Click(Vector2 guiPoint)
		{
			guiClickPending = true;
			guiClickPoint = guiPoint;
		}

		/// <summary>Touches for one frame (screen pixels, y up); each call queues one more frame.</summary>
		public static void QueueTouchFrame(params Touch[] touches)
		{
			Input.TouchFrames.Enqueue((Touch[])touches.Clone());
		}

		/// <summary>A short touch: one finger Began at the point in the next frame, Ended there in the frame after.</summary>
		public static void Tap(Vector2 screenPoint)
		{
			QueueTouchFrame(new Touch { position = screenPoint, phase = TouchPhase.Began });
			QueueTouchFrame(new Touch { position = screenPoint, phase = TouchPhase.Ended });
		}

		/// <summary>The device back key: Input.GetKeyDown(KeyCode.Escape) is true during the next frame only.</summary>
		public static void PressBack()
		{
			Input.EscapeDown = true;
		}

		/// <summary>Records a control of the running pass; for a button, tells whether it was clicked.</summary>
		internal static bool GuiControl(string kind, Rect position, string text, Texture texture, GUIStyle style)
		{
			if (guiPass == null)
				return false;
			string textureName = null;
			if (texture != null)
				textureName = texture.name;
			else if (kind == "button" && style != null && style.normal.background != null)
				textureName = style.normal.background.name;
			var item = new GuiItem
			{
				Kind = kind,
				ScreenRect = GUI.ToScreen(position),
				Text = text,
				Style = style != null ? style.name : null,
				Texture = textureName,
				Enabled = GUI.enabled,
				Depth = GUI.depth,
				Alpha = GUI.color.a
			};
			guiPass.Add(item);
			if (kind != "button")
				return false;
			string identity = GuiIdentity(item);
			int occurrence;
			guiPassButtons.TryGetValue(identity, out occurrence);
			guiPassButtons[identity] = occurrence + 1;
			if (!item.Enabled || identity != guiPressedButton || occurrence != guiPressedOccurrence)
				return false;
			guiPressedButton = null;
			return true;
		}

		static string GuiIdentity(GuiItem item)
		{
			return item.Kind + "\n" + item.Style + "\n" + item.Text + "\n" + item.Texture;
		}

		// The enabled button on top (lowest depth, then last drawn) in the last pass among those that match.
		static GuiItem GuiTopButton(Predicate<GuiItem> match, Vector2? containing)
		{
			GuiItem top = null;
			foreach (GuiItem item in guiLast)
			{
				if (item.Kind != "button" || !item.Enabled || !match(item))
					continue;
				if (containing.HasValue && !item.ScreenRect.Contains(containing.Value))
					continue;
				if (top == null || item.Depth <= top.Depth)
					top = item;
			}
			return top;
		}

		static partial void OnResetGui()
		{
			guiLast = new List<GuiItem>();
			guiPass = null;
			guiPassButtons = null;
			guiClickPending = false;
			guiPressedButton = null;
			Input.TouchFrames.Clear();
			Input.EscapeDown = false;
			GUI.ResetState();
			GUILayout.ResetState();
		}

		static partial void OnGuiPassBegin()
		{
			guiPass = new List<GuiItem>();
			guiPassButtons = new Dictionary<string, int>();
			guiPressedButton = null;
			if (guiClickPending)
			{
				guiClickPending = false;
				GuiItem hit = GuiTopButton(item => true, guiClickPoint);
				if (hit != null)
				{
					guiPressedButton = GuiIdentity(hit);
					guiPressedOccurrence = 0;
					foreach (GuiItem item in guiLast)
					{
						if (item == hit)
							break;
						if (GuiIdentity(item) == guiPressedButton)
							guiPressedOccurrence++;
					}
				}
			}
			GUI.ResetState();
			GUILayout.ResetState();
		}

		static partial void OnBehaviourGuiBegin()
		{
			GUI.ResetState();
			GUILayout.ResetState();
		}

		static partial void OnGuiPassEnd()
		{
			guiLast = guiPass ?? new List<GuiItem>();
			guiPass = null;
			guiPassButtons = null;
			guiPressedButton = null;
			GUI.ResetState();
			GUILayout.ResetState();
		}

		static partial void OnFrameEnd()
		{
			if (Input.TouchFrames.Count > 0)
				Input.TouchFrames.Dequeue();
			Input.EscapeDown = false;
		}
	}
}
