/*
 * Implemented by anything that must react when the back button is pressed.
 */
namespace QuaneLio.Common.Scenes {

    public interface IBackButtonListener {
        void OnBackButtonPressed();
    }
}
