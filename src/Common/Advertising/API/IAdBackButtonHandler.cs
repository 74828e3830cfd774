/*
 * Declares one Boolean query telling whether a back-button press was handled.
 */
using System;

namespace QuaneLio.Common.Advertising.API {
    public interface IAdBackButtonHandler
    {
        Boolean BackButtonHandled();
    }
}
