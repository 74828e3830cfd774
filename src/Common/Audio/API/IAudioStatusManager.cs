/*
 * Reads and sets the audio switch; saveToDisk defaults to true.
 */
namespace QuaneLio.Common.Audio.API {

    public interface IAudioStatusManager {
        bool AudioEnabled { get; }
        void SetAudioEnabled(bool audioEnabled, bool saveToDisk = true);
    }

}
