/*
 * Base MonoBehaviour for playing sound effects with a persisted on/off switch. Awake locates the
 * scene's AudioSource and loads the saved setting. Play then plays clips one-shot only while audio
 * is enabled, and SetAudioEnabled changes the setting and by default writes it back to
 * PlayerPrefs.
 */
using System;
using UnityEngine;
using QuaneLio.Common.Audio.API;
using QuaneLio.Common.Analytics;
using QuaneLio.Common.Utils;

namespace QuaneLio.Common.Audio.Impl
{
    public abstract class AudioManagerBase : MonoBehaviour, IAudioStatusManager, IGUIAudioPlayer
    {
        protected AudioManagerBase()
        {
        }

        const string PlayerPrefsKeyAudioDisabled = "com.lorvovan.common.audio.AudioDisabled";

        private AudioSource audioSource;
        private bool audioDisabled;

        /// <summary>
        /// A subclass overriding Awake must call this base version, or the audio source and the
        /// saved setting are never loaded.
        /// </summary>
        protected virtual void Awake()
        {
            // Takes whichever AudioSource FindObjectOfType returns; with none in the scene the
            // component throws during Awake.
            audioSource = FindObjectOfType<AudioSource>();

            if (audioSource == null) { throw new ArgumentNullException("audioSource"); }

            Init();
        }

        public abstract void PlayButtonClick();
            
        protected void Play(AudioClip audioClip)
        {
            if(AudioEnabled)
            {
                audioSource.PlayOneShot(audioClip);
            }
        }
            
        public bool AudioEnabled {
            get {
                return !audioDisabled;
            }
        }

        public void SetAudioEnabled(bool audioEnabled, bool saveToDisk = true)
        {
            // The flag is stored inverted so that a missing preference, read as false, means audio
            // is on.
            this.audioDisabled = !audioEnabled;
            if(saveToDisk)
            {
                SaveAudioDisabledToDisk(this.audioDisabled);
            }
        }

        #region Audio Disabled Option

        private void Init()
        {
            audioDisabled = ReadAudioDisabledFromDisk();
        }

        private bool ReadAudioDisabledFromDisk()
        {
            if(PlayerPrefs.HasKey(PlayerPrefsKeyAudioDisabled))
            {
                return PlayerPrefsHelper.GetBool(PlayerPrefsKeyAudioDisabled);
            }
            else
            {
                return false;
            }
        }

        private void SaveAudioDisabledToDisk(bool value)
        {
            try
            {
                PlayerPrefsHelper.SetBool(PlayerPrefsKeyAudioDisabled, value);
            }
            catch (PlayerPrefsException exception)
            {
                Debug.Log(exception.ToString());
            }
        }

        #endregion
    }
}
