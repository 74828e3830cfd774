using UnityEngine;
using UnityStandIn;

namespace Host
{
	/// <summary>
	/// The tile prefab (a Unity prefab asset in the original project), built in code.
	/// </summary>
	public static class TilePrefab
	{
		/// <summary>
		/// Builds it for tiles of the tileset's SizeInWorldUnits (the box fills the tile). The four corners sit
		/// 0.4 of the width/height from the middle, at the middle in z, so each is strictly inside the tile's
		/// own box (its rays skip it).
		/// Upward rays of length size.z reach the floor above (z - size.z); side rays of 0.55 * size.x reach a
		/// tile one width away (gap up to 0.45 * width) and tiles half a row up or down. This holds while the
		/// tileset's perspective offset per floor stays under 0.1 of the size and DeltaZPerLine under size.z.
		/// </summary>
		public static GameObject Build(Vector3 size)
		{
			GameObject prefab = Engine.CreatePrefab("tile");
			prefab.AddComponent<SpriteRenderer>();
			prefab.AddComponent<BoxCollider>().size = size;
			tile t = prefab.AddComponent<tile>();

			// [0], [1] on the left edge, [2], [3] on the right edge (top, then bottom).
			float[] xs = { -0.4f, -0.4f, 0.4f, 0.4f };
			float[] ys = { 0.4f, -0.4f, 0.4f, -0.4f };
			t.topTrans = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				var corner = new GameObject("Top" + i);
				corner.transform.parent = prefab.transform;
				corner.transform.position = new Vector3(xs[i] * size.x, ys[i] * size.y, 0f);
				t.topTrans[i] = corner.transform;
			}
			t.side1Trans = new Transform[0];
			t.side2Trans = new Transform[0];

			var shadow = new GameObject("Shadow");
			shadow.transform.parent = prefab.transform;
			t.shadowRenderer = shadow.AddComponent<SpriteRenderer>();
			return prefab;
		}
	}
}
