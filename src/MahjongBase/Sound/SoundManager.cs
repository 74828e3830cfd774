/*
 * Holds audio clips assigned on the component and plays them as one-shots through the component's
 * audio source. Awake checks only MenuSelected.
 */
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Sound
{
	public class SoundManager : MonoBehaviour
	{
		public AudioClip MenuSelected;
		public AudioClip Undo;

		// Use this for initialization
		void Awake()
		{
			if (MenuSelected == null)
			{
				throw new ArgumentNullException("MenuSelected");
			}
		}

		public void PlaySound(AudioClip sound)
		{
			if (sound == null)
			{
				throw new ArgumentNullException("sound");
			}
			
			// PlayOneShot lets sounds overlap rather than replacing the clip that is already
			// playing.
			audio.PlayOneShot(sound);
		}
	}
}
