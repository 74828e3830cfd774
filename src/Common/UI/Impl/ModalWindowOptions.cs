namespace QuaneLio.Common.UI.Impl
{
    /// <summary>
    /// How a modal window comes and goes: fade-in and fade-out times in seconds (real time, so a
    /// paused game does not stop them) and the alpha of a black layer that dims the screen behind
    /// the window (0 leaves the scene undimmed).
    /// </summary>
    public class ModalWindowOptions
    {
        public ModalWindowOptions(float fadeInSeconds, float fadeOutSeconds, float backgroundDimAlpha)
        {
            FadeInSeconds = fadeInSeconds;
            FadeOutSeconds = fadeOutSeconds;
            BackgroundDimAlpha = backgroundDimAlpha;
        }

        public float FadeInSeconds { get; private set; }

        public float FadeOutSeconds { get; private set; }

        public float BackgroundDimAlpha { get; private set; }
    }
}
