/*
 * Builds an OK modal window from a message; the title may be omitted.
 */
namespace QuaneLio.Common.ModalWindows.API {

    public interface IOkModalWindowProvider {
        IOkModalWindow OkModalWindow(string message, string title = null);
    }
}
