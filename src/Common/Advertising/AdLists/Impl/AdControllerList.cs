using QuaneLio.Common.Advertising.API;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaneLio.Common.Advertising.AdLists.Impl
{
    /// <summary>
    /// Ad controller list.
    /// List of <see cref="IAdController"/>.
    /// </summary>
    public abstract class AdControllerList 
    {
        /// <summary>
        /// Only the current controller has the delegate attached; all others in the list have it
        /// cleared.
        /// </summary>
        private IAdController currentAdController;
        private IAdControllerDelegate adControllerDelegate;
        private readonly IList<IAdController> adControllers;

        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdLists.Impl.AdControllerList"/> class.
		/// </summary>
		/// <param name="adControllers">Ad controllers.</param>
        public AdControllerList(IList<IAdController> adControllers)
        {
            if (adControllers == null)
                throw new ArgumentNullException("adControllers");

            this.adControllers = adControllers;
        }

        /// <summary>
		/// Init the specified customDelegate.
		/// </summary>
		/// <param name="customDelegate">Custom delegate.</param>
        public void Init(IAdControllerDelegate customDelegate)
        {
            SetAdControllerDelegate(customDelegate);
            // Init must run before any other member, and the list must hold at least one
            // controller, or First throws on an empty list.
            SetCurrentAdController(GetDefaultAdController());
        }

        private void SetAdControllerDelegate(IAdControllerDelegate customDelegate)
        {
            adControllerDelegate = customDelegate;
        }

        private IAdController GetDefaultAdController()
        {
            return adControllers.First();
        }

        private void SetCurrentAdController(IAdController adController)
        {
            UnsetCurrentAdController();

            currentAdController = adController;
            // The delegate is set after unsetting the previous controller, so events from the old
            // controller never reach the delegate.
            currentAdController.Delegate = adControllerDelegate;
        }

        private IAdController GetNextAdController(IAdController current)
        {
            // IndexOf returns -1 for a controller not in the list, which would yield index 0;
            // callers only pass the current controller. Calling this on the last entry would be
            // out of range, so SetNextAdController checks IsLastAdController first.
            return adControllers[adControllers.IndexOf(current) + 1];
        }

        private void UnsetCurrentAdController()
        {
            if (currentAdController != null)
            {
                currentAdController.Delegate = null;
                currentAdController = null;
            }
        }

        /// <summary>
		/// Sets the next ad controller.
		/// If the currentAdController is the last one, then the default ad controller will be restored.
		/// </summary>
        public void SetNextAdController()
        {
            // Wraps round: with controllers [A, B, C], moving on from C returns to A.
            if (IsLastAdController(currentAdController))
            {
                SetDefaultAdController();
                return;
            }

            SetCurrentAdController(GetNextAdController(currentAdController));
        }

        /// <summary>
		/// Determines whether this is the last ad controller in the list.
		/// </summary>
		/// <returns><c>true</c> if this the last ad controller in the list; otherwise, <c>false</c>.</returns>
		/// <param name="current">Current ad controller.</param>
        public bool IsLastAdController(object current)
        {
            // Compares by reference, so a duplicate of the last controller earlier in the list
            // also counts as last.
            return current == adControllers.Last();
        }

        /// <summary>
		/// Sets the default ad controller.
		/// </summary>
        public void SetDefaultAdController()
        {
            SetCurrentAdController(GetDefaultAdController());
        }

        /// <summary>
		/// Gets the current ad controller.
		/// </summary>
		/// <value>The current ad controller.</value>
        public IAdController CurrentAdController
        {
            get
            {
                return currentAdController;
            }
        }
    }
}
