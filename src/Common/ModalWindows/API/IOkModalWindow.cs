/*
 * Modal window drawer and back-button listener that raises OkButtonPressed.
 */
using System;
using QuaneLio.Common.Scenes;
using QuaneLio.Common.UI.API;

namespace QuaneLio.Common.ModalWindows.API {

    public interface IOkModalWindow: IBackButtonListener, IModalWindowDrawer {
        event EventHandler OkButtonPressed;
    }
}
