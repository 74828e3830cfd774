// Stand-in for Unity's UnityEngine.Matrix4x4: the game only sets GUI.matrix to identity, which the GUI stand-in
// does not read.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public static Matrix4x4 identity
		{
			get { return new Matrix4x4(); }
		}
	}
}
