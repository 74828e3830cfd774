// Stand-in for the Unity engine's Time, Random and Mathf: fixed frame time from UnityStandIn.Engine (scaled by
// timeScale), a seedable random generator, and the few maths helpers the game calls.
using System;
using UnityStandIn;

namespace UnityEngine
{
	public sealed class Time
	{
		public static float deltaTime { get { return Engine.FrameTime * Engine.timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.time; } }

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value; }
		}
	}

	public sealed class Random
	{
		internal static System.Random generator = new System.Random(0);

		/// <summary>max is exclusive.</summary>
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public struct Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }

		public static float Lerp(float a, float b, float t)
		{
			t = Math.Min(Math.Max(t, 0f), 1f);
			return a + (b - a) * t;
		}
	}
}
