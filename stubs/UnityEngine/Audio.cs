// Stand-in for the Unity engine's audio and device feedback (AudioSource, AudioClip, Handheld): nothing is
// played; each sound and vibration is recorded through UnityStandIn.Engine.Record.
using UnityStandIn;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { Engine.Record("sound", clip == null ? null : clip.name); }
	}

	public sealed class Handheld
	{
		public static void Vibrate() { Engine.Record("vibrate", ""); }
	}
}
