using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.UI.API;
using QuaneLio.Common.UI.Impl;
using UnityEngine;

namespace QuaneLio.Common.Scenes
{
    /// <summary>
    /// Base of a scene's script. It routes the device back key: an ad on screen handles it first,
    /// then the open modal window, then the scene itself.
    /// </summary>
    public abstract class SceneBase : MonoBehaviour, IBackButtonListener
    {
        protected abstract IAdBackButtonHandler AdBackButtonHandler { get; }

        protected abstract GUIHelper GUIHelper { get; }

        public abstract ModalWindowManager ModalWindowManager { get; }

        /// <summary>
        /// What the scene does on the back key when no ad or modal window takes it; nothing here.
        /// </summary>
        public virtual void OnBackButtonPressed()
        {
        }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void Update()
        {
            // On Android the back key arrives as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                HandleBackKey();
            }
        }

        protected virtual void OnGUI()
        {
        }

        private void HandleBackKey()
        {
            var adBackButtonHandler = AdBackButtonHandler;
            if (adBackButtonHandler != null && adBackButtonHandler.BackButtonHandled())
            {
                return;
            }

            IModalWindowDrawer modalWindow = ModalWindowManager.CurrentModalWindow;
            if (modalWindow != null)
            {
                modalWindow.OnBackButtonPressed();
                return;
            }

            OnBackButtonPressed();
        }
    }
}
