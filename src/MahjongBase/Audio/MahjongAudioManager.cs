using QuaneLio.Common.Audio.Impl;
using UnityEngine;

namespace QuaneLio.MahjongBase.Audio
{
	/// <summary>
	/// The game's GUI audio player: the button click clip is set in the inspector and played
	/// through the base, which skips it while sound is off.
	/// </summary>
	public class MahjongAudioManager : AudioManagerBase
	{
		public AudioClip ButtonClick;

		public override void PlayButtonClick()
		{
			Play(ButtonClick);
		}
	}
}
