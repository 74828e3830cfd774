// Stand-in for the Unity engine's UnityEngine.Internal namespace: imported by the game, none of its members used.
// A namespace only exists in another assembly through a type, hence the one empty marker type.
namespace UnityEngine.Internal
{
	internal static class NamespaceMarker
	{
	}
}
