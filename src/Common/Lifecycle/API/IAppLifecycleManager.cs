/*
 * Four EventHandler events for app start, resume, pause and quit.
 */
using System;

namespace QuaneLio.Common.Lifecycle.API {

    public interface IAppLifecycleManager {
        event EventHandler AppStarted; 
        event EventHandler AppResumed;
        event EventHandler AppPaused;
        event EventHandler AppQuit;
    }

}
