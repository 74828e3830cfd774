// Stand-in for Unity's UnityEngine.GUIUtility: the recorded GUI is axis-aligned, so rotating it changes nothing.
using System;

namespace UnityEngine
{
	public static class GUIUtility
	{
		/// <summary>Unity turns GUI.matrix about the pivot; the stand-in ignores rotation and leaves the matrix as it is.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
		}
	}
}
