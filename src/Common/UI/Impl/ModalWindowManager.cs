using System;
using System.Collections.Generic;
using QuaneLio.Common.UI.API;
using UnityEngine;

namespace QuaneLio.Common.UI.Impl
{
    /// <summary>
    /// Shows one modal window at a time, centred on the screen above the scene. A window shown
    /// while another is up waits its turn until the current one is hidden. Its own timing (delay,
    /// fades) runs on real time, so a window still comes and goes while the game is paused with
    /// Time.timeScale = 0.
    /// </summary>
    public class ModalWindowManager : MonoBehaviour
    {
        /// <summary>
        /// Lower GUI depth is drawn on top of, and gets clicks before, the scene's GUI (depth 0).
        /// </summary>
        private const int ModalWindowGUIDepth = -1000;

        private static readonly ModalWindowOptions DefaultOptions = new ModalWindowOptions(0f, 0f, 0f);

        private enum Phase
        {
            Waiting,
            FadingIn,
            Shown,
            FadingOut
        }

        private class Entry
        {
            public IModalWindowDrawer Drawer;
            public float Delay;
            public Action OnShown;
            public Action OnHidden;
            public ModalWindowOptions Options;
            public Phase Phase;
            public float Elapsed;
            public float Alpha;
            public float FadeOutStartAlpha;
            public Action HideActions;
        }

        private readonly Queue<Entry> waitingEntries = new Queue<Entry>();

        private Entry current;

        /// <summary>
        /// The window on screen (also while it fades in or out); null when none is, including while
        /// a window waits for its delay.
        /// </summary>
        public IModalWindowDrawer CurrentModalWindow
        {
            get
            {
                if (current == null || current.Phase == Phase.Waiting)
                {
                    return null;
                }
                return current.Drawer;
            }
        }

        /// <summary>
        /// Shows the window after delaySeconds (none by default), or once the windows before it
        /// are hidden. onShown runs when it is fully shown (after its fade-in); onHidden when it is
        /// gone.
        /// </summary>
        public void Show(IModalWindowDrawer drawer, float? delaySeconds = null, Action onShown = null, Action onHidden = null, ModalWindowOptions options = null)
        {
            var entry = new Entry();
            entry.Drawer = drawer;
            entry.Delay = delaySeconds ?? 0f;
            entry.OnShown = onShown;
            entry.OnHidden = onHidden;
            entry.Options = options ?? DefaultOptions;

            if (current == null)
            {
                Begin(entry);
            }
            else
            {
                waitingEntries.Enqueue(entry);
            }
        }

        /// <summary>
        /// Hides the current window; onHidden runs once it is gone (after its fade-out). With no
        /// window up, onHidden runs at once.
        /// </summary>
        public void Hide(Action onHidden = null)
        {
            var entry = current;
            if (entry == null)
            {
                if (onHidden != null)
                {
                    onHidden();
                }
                return;
            }

            entry.HideActions += onHidden;

            switch (entry.Phase)
            {
                case Phase.FadingOut:
                    // Already going; the action runs with the others when it is gone.
                    return;
                case Phase.Waiting:
                    // Never shown: it simply goes.
                    Finish(entry);
                    return;
                default:
                    entry.FadeOutStartAlpha = entry.Alpha;
                    entry.Phase = Phase.FadingOut;
                    entry.Elapsed = 0f;
                    Advance(entry, 0f);
                    return;
            }
        }

        private void Begin(Entry entry)
        {
            current = entry;
            entry.Phase = Phase.Waiting;
            entry.Elapsed = 0f;
            entry.Alpha = 0f;
            Advance(entry, 0f);
        }

        private void Advance(Entry entry, float deltaTime)
        {
            entry.Elapsed += deltaTime;

            if (entry.Phase == Phase.Waiting)
            {
                if (entry.Elapsed < entry.Delay)
                {
                    return;
                }
                entry.Phase = Phase.FadingIn;
                entry.Elapsed = 0f;
            }

            if (entry.Phase == Phase.FadingIn)
            {
                float fadeIn = entry.Options.FadeInSeconds;
                if (entry.Elapsed < fadeIn)
                {
                    entry.Alpha = entry.Elapsed / fadeIn;
                    return;
                }
                entry.Alpha = 1f;
                entry.Phase = Phase.Shown;
                if (entry.OnShown != null)
                {
                    entry.OnShown();
                }
                return;
            }

            if (entry.Phase == Phase.FadingOut)
            {
                float fadeOut = entry.Options.FadeOutSeconds;
                if (entry.Elapsed < fadeOut)
                {
                    entry.Alpha = entry.FadeOutStartAlpha * (1f - entry.Elapsed / fadeOut);
                    return;
                }
                Finish(entry);
            }
        }

        /// <summary>
        /// The window is gone: its callbacks run first (they may show the next window of their
        /// flow), then the next waiting window, if the callbacks left the place free.
        /// </summary>
        private void Finish(Entry entry)
        {
            if (current == entry)
            {
                current = null;
            }

            if (entry.OnHidden != null)
            {
                entry.OnHidden();
            }
            if (entry.HideActions != null)
            {
                entry.HideActions();
            }

            if (current == null && waitingEntries.Count > 0)
            {
                Begin(waitingEntries.Dequeue());
            }
        }

        private void Update()
        {
            if (current == null)
            {
                return;
            }

            Advance(current, Time.unscaledDeltaTime);

            if (current != null && current.Phase != Phase.Waiting)
            {
                current.Drawer.Update();
            }
        }

        private void OnGUI()
        {
            var entry = current;
            if (entry == null || entry.Phase == Phase.Waiting)
            {
                return;
            }

            var drawer = entry.Drawer;

            GUI.depth = ModalWindowGUIDepth;

            var screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
            var color = GUI.color;

            if (entry.Options.BackgroundDimAlpha > 0f)
            {
                GUI.color = new Color(0f, 0f, 0f, entry.Options.BackgroundDimAlpha * entry.Alpha);
                GUI.DrawTexture(screenRect, Texture2D.whiteTexture);
            }

            GUI.color = new Color(color.r, color.g, color.b, color.a * entry.Alpha);

            // An invisible button over the whole screen, drawn before the window: a tap anywhere
            // outside the window's own buttons lands on it, not on the scene's controls beneath.
            GUI.Button(screenRect, string.Empty, GUIStyle.none);

            float width = drawer.Width * drawer.ScaleFactor;
            float height = drawer.Height * drawer.ScaleFactor;
            var frame = new Rect((Screen.width - width) * 0.5f, (Screen.height - height) * 0.5f, width, height);

            GUI.Box(frame, string.Empty, drawer.ModalViewStyle);
            GUI.BeginGroup(frame);
            drawer.Draw(gameObject);
            GUI.EndGroup();

            GUI.color = color;
        }
    }
}
