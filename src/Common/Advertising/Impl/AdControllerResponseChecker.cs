using QuaneLio.Common.Advertising.API;
using System;
using System.Collections;
using UnityEngine;

namespace QuaneLio.Common.Advertising.Impl
{
	/// <summary>
	/// Ad controller response checker.
	/// Checks if an IAdController is actively showing ads, otherwise notify.
	/// </summary>
	public class AdControllerResponseChecker
    {
		private const string running = "Running";
		private const string timeout = "Not responding...";
        private const string stopped = "Stopped";

		private readonly Task checkerTask;
		private readonly IAdController adController;
		private readonly IAdControllerResponseCheckerDelegate aDelegate;

		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.Impl.AdControllerResponseChecker"/> class.
		/// </summary>
		/// <param name="aDelegate">A delegate.</param>
		/// <param name="adController">Ad controller.</param>
		/// <param name="timeoutInSeconds">Timeout in seconds.</param>
		public AdControllerResponseChecker(IAdControllerResponseCheckerDelegate aDelegate, IAdController adController, float timeoutInSeconds)
        {
			if (aDelegate == null)
				throw new ArgumentNullException ("aDelegate");

			if (adController == null)
				throw new ArgumentNullException ("adController");

			this.aDelegate = aDelegate;
			this.adController = adController;

            // The checker starts its countdown as soon as it is built, so constructing one is what
            // begins the watch; callers must call Stop once the operation answers.
            checkerTask = new Task (IgnoreAdControllerAfterTimeout (timeoutInSeconds), true);
            Log("Running timeoutInUnitySeconds: " + timeoutInSeconds);
		}

		/// <summary>
		/// Runs once: after the timeout the delegate is told the controller is not responding,
		/// unless Stop ended the task first. A timeout of zero still waits for the WaitForSeconds
		/// yield before notifying.
		/// </summary>
		private IEnumerator IgnoreAdControllerAfterTimeout(float timeoutInSeconds)
        {
			yield return new WaitForSeconds (timeoutInSeconds);
            Log(timeout);
			aDelegate.NotifyAdControllerNotResponding ();
		}

		/// <summary>
		/// Determines whether this instance is running.
		/// </summary>
		/// <returns><c>true</c> if this instance is running; otherwise, <c>false</c>.</returns>
		public bool IsRunning()
        {
			// The task is assigned in the constructor, so this null branch only matters if that
			// assignment changes.
			if(checkerTask != null)
				return checkerTask.Running;

			return false;
		}

		/// <summary>
		/// Stop this instance.
		/// </summary>
		public void Stop()
        {
			// Stopping an already finished task is skipped, so Stop may be called more than once
			// or after the timeout fired.
			if(checkerTask != null && checkerTask.Running)
            {
				checkerTask.Stop ();
                Log(stopped);
			}
		}

		private void Log(string message)
        {
		}

		private string GetAdControllerName()
        {
			return adController.GetType ().Name;
		}
	}
}
