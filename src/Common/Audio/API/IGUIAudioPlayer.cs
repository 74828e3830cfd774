/*
 * Audio hook that GUI code calls to play a button click.
 */
namespace QuaneLio.Common.Audio.API {

    public interface IGUIAudioPlayer {
        void PlayButtonClick();
    }

}
