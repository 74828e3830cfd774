using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;
using System;

namespace QuaneLio.Common.Advertising.Impl
{
	/// <summary>
	/// Ad manager response checker helper.
	/// </summary>
	public class AdManagerResponseCheckerHelper 
	{

        private LoadAdControllerResponseChecker loadAdControllerChecker;
        private ShowAdControllerResponseChecker showAdControllerChecker;
        private DismissAdControllerResponseChecker dismissAdControllerChecker;

        private readonly AdManagerBase adManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.Impl.AdManagerResponseCheckerHelper"/> class.
        /// </summary>
        /// <param name="adManager">Ad manager.</param>
		public AdManagerResponseCheckerHelper(AdManagerBase adManager)
        {
			if (adManager == null)
				throw new ArgumentNullException ("adManager");

			this.adManager = adManager;
		}

        /// <summary>
		/// Starts the checking loading operation.
		/// </summary>
		public void StartCheckingLoadingOperation()
        {
            // The checker watches whichever controller is current at start time; a later switch of
            // controller does not retarget it. Starting again stops the previous checker first.
            StopCheckingLoadingOperation();
            loadAdControllerChecker = new LoadAdControllerResponseChecker (adManager, CurrentAdController());
		}

        /// <summary>
		/// Stops the checking loading operation.
		/// </summary>
		public void StopCheckingLoadingOperation()
        {
			StopAdControllerResponseChecker (loadAdControllerChecker);
		}

        /// <summary>
		/// Starts the checking showing operation.
		/// </summary>
		public void StartCheckingShowingOperation()
        {
            // The ad manager is the checker delegate, so a timeout reaches it as a not-responding
            // notice.
            StopCheckingShowingOperation();
            showAdControllerChecker = new ShowAdControllerResponseChecker (adManager, CurrentAdController());
		}

        /// <summary>
		/// Stops the checking showing operation.
		/// </summary>
		public void StopCheckingShowingOperation()
        {
			StopAdControllerResponseChecker (showAdControllerChecker);
		}

        /// <summary>
		/// Starts the checking dismissing operation.
		/// </summary>
		public void StartCheckingDismissingOperation()
        {
            StopCheckingDismissingOperation();
            dismissAdControllerChecker = new DismissAdControllerResponseChecker (adManager, CurrentAdController());
		}

        /// <summary>
		/// Stops the checking dismissing operation.
		/// </summary>
		public void StopCheckingDismissingOperation()
        {
			StopAdControllerResponseChecker (dismissAdControllerChecker);
		}

		/// <summary>
		/// Stop before any Start leaves the field null, which is ignored here.
		/// </summary>
		private void StopAdControllerResponseChecker(AdControllerResponseChecker checker)
        {
			if (checker != null)
				checker.Stop ();
		}

		private IAdController CurrentAdController()
        {
			return adManager.CurrentAdController;
		}
	}
}
