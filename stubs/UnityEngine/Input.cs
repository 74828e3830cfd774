// Stand-in for Unity's device input (UnityEngine.Input, Touch, TouchPhase, KeyCode): the touches and the back key the
// host queues through UnityStandIn.Engine, one touch frame per engine frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>The device back key is Escape.</summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	/// <summary>One finger on the screen: pixels, y up from the bottom of the screen.</summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// Head = the touches of the running frame; the engine drops it at the end of the frame.
		internal static readonly Queue<Touch[]> TouchFrames = new Queue<Touch[]>();
		internal static bool EscapeDown;

		public static Touch[] touches
		{
			get { return TouchFrames.Count > 0 ? (Touch[])TouchFrames.Peek().Clone() : new Touch[0]; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && EscapeDown;
		}
	}
}
