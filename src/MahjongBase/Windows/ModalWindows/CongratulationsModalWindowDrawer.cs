/*
 * Shows a level's end results in a modal window: three dragon icons, a row with the current and
 * best time, and score rows. The constructor turns the numbers into display strings once, and
 * `Draw` repaints from those fields on every GUI pass. Animation runs through iTween.
 * `SetupAnimations` attaches a MonoBehaviour to the target. That component receives iTween's named
 * update callbacks and forwards them to the `Update*` methods, which overwrite the alpha and text
 * fields that `Draw` reads. Call `SetupAnimations` on the same target before either `Start*`
 * method. The factory builds drawers from a `LevelResult`.
 */
using System;
using System.Collections;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    /// <summary>
    /// Positions 1 to 3 pick both the texture and the horizontal slot of each dragon. Any value
    /// other than 1 or 2 falls into the third dragon's branches.
    /// </summary>
    public class CongratulationsModalWindowDrawer : ModalWindowDrawerBase
    {
        private const int FirstDragonPosition = 1;
        private const int SecondDragonPosition = 2;
        private const int ThirdDragonPosition = 3;

        /// <summary>
        /// Dragons at positions up to `levelGoldenDragons` use `goldDragon`; the others use
        /// `grayDragon`.
        /// </summary>
        private readonly Texture2D goldDragon;
        private readonly Texture2D grayDragon;
        private readonly GUIStyle textStyle;
        private readonly int levelGoldenDragons;

        private readonly string txtCurrentTime;
        private readonly string txtBestTimeLabel;
        private readonly string txtBestTimeValue;

        private readonly string txtCurrentScore;
        private readonly string txtBestScoreLabel;
        private readonly string txtBestScoreValue;
        /// <summary>
        /// Not readonly because the score animation rewrites it through `UpdateAdditionalScore`.
        /// </summary>
        private string txtAdditionalScore;

        private readonly string txtTotalScoreLabel;
        /// <summary>
        /// Starts at the total minus the gain when there is a gain, so the animation can count it
        /// up to the full total.
        /// </summary>
        private string txtTotalScoreValue;

        /// <summary>
        /// Signed difference between the current and the best score; it can be zero or negative.
        /// </summary>
        private readonly int additionalScore;
        private readonly int bestScore;
        private readonly int totalScore;

        private readonly float labelWidth;

        /// <summary>
        /// These alphas start at 0, so the dragons stay invisible until `StartGoldDragonsAnimation`
        /// fades them in.
        /// </summary>
        private float firstDragonAlpha;
        private float secondDragonAlpha;
        private float thirdDragonAlpha;

        /// <summary>
        /// Reset to `YScoresFactor` on each `DrawScores` call and shifted down when the best-score
        /// row is shown.
        /// </summary>
        protected float YPositionFactor;

        private CongratulationsAnimationBehaviour congratulationsAnimationBehaviour;

        public CongratulationsModalWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, StringHelper stringHelper, 
                                              float currentTime, float bestTime, int currentScore, int bestScore, int totalScore, int levelGoldenDragons,
                                              Texture2D goldDragon, Texture2D grayDragon, GUIStyle textStyle, GUIHelper guiHelper) : base(baseStyle, guiHelper)
        {
            if (stringHelper == null)
            {
                throw new ArgumentNullException("stringHelper");
            }

            if (goldDragon == null)
            {
                throw new ArgumentNullException("goldDragon");
            }

            if (grayDragon == null)
            {
                throw new ArgumentNullException("grayDragon");
            }

            if (textStyle == null)
            {
                throw new ArgumentNullException("textStyle");
            }

            this.levelGoldenDragons = levelGoldenDragons;
            this.goldDragon = goldDragon;
            this.grayDragon = grayDragon;
            this.textStyle = textStyle;

            // `string.Empty` is passed as the second argument to `FormattedTime` for both time
            // strings.
            txtCurrentTime = TimeDisplayHelper.FormattedTime(currentTime, string.Empty);
            txtBestTimeLabel = stringHelper.BestTime + ": ";
            txtBestTimeValue = TimeDisplayHelper.FormattedTime(bestTime, string.Empty);

            txtCurrentScore = currentScore.ToString();
            txtBestScoreLabel = stringHelper.BestTime + ": ";
            txtBestScoreValue = bestScore.ToString();

            this.bestScore = bestScore;
            this.totalScore = totalScore;
            additionalScore = currentScore - bestScore;
            // A gain of zero or less shows as "+0". Example: current 1200, best 1000 gives "+200".
            txtAdditionalScore = "+" + (additionalScore > 0 ? additionalScore.ToString() : "0");
            txtTotalScoreLabel = stringHelper.Points + ": ";
            // Continuing the example with a total of 5000: the value shows "4800" and the
            // animation later raises it to 5000. With no gain it shows 5000 directly.
            txtTotalScoreValue = additionalScore > 0 ? (totalScore - additionalScore).ToString() : totalScore.ToString();

            // Labels are 30% of the unscaled window width; `DrawLabel` applies `ScaleFactor` at
            // draw time.
            labelWidth = Width * 0.3f;
        }

        /// <summary>
        /// Draws dragons, then times, then scores. Each pass reads the current animated field
        /// values.
        /// </summary>
        public override void Draw(GameObject target)
        {
            DrawDragons();
            DrawTimes();
            DrawScores();
        }

        public override void OnBackButtonPressed()
        {
        }

        private void DrawDragons()
        {
            DrawDragon(FirstDragonPosition);
            DrawDragon(SecondDragonPosition);
            DrawDragon(ThirdDragonPosition);
        }

        /// <summary>
        /// The image is centred on a fraction of the scaled window width and height. The texture's
        /// own pixel size is used unscaled.
        /// </summary>
        private void DrawDragon(int screenPosition)
        {
            var dragonImage = GetDragonImage(screenPosition);
            var imageWidth = dragonImage.width;
            var imageHeight = dragonImage.height;

            float x = Width * ScaleFactor * GetDragonXFactor(screenPosition) - imageWidth * 0.5f;
            float y = Height * ScaleFactor * YDragonsFactor - imageHeight * 0.5f;
            var imageRect = new Rect(x, y, imageWidth, imageHeight);

            // The current GUI colour is copied so it can be restored after the faded label.
            // Without the restore, the alpha would leak into later GUI calls.
            var originalColor = new Color(GUI.color.r, GUI.color.g, GUI.color.b, GUI.color.a);
            var newColor = new Color(GUI.color.r, GUI.color.g, GUI.color.b, GetDragonAlpha(screenPosition));

            GUI.color = newColor;
            GUI.Label(imageRect, dragonImage);
            GUI.color = originalColor;
        }

        private Texture2D GetDragonImage(int screenPosition)
        {
            // Example: with `levelGoldenDragons` 2, positions 1 and 2 are gold and 3 is gray. A
            // value of 0 or less makes all three gray.
            if (screenPosition <= levelGoldenDragons)
            {
                return goldDragon;
            }

            return grayDragon;
        }

        private float GetDragonAlpha(int screenPosition)
        {
            switch (screenPosition)
            {
                case FirstDragonPosition: return firstDragonAlpha;
                case SecondDragonPosition: return secondDragonAlpha;
                default: return thirdDragonAlpha;
            }
        }

        private float GetDragonXFactor(int screenPosition)
        {
            switch (screenPosition)
            {
                case FirstDragonPosition: return 0.35f;
                case SecondDragonPosition: return 0.5f;
                default: return 0.65f;
            }
        }

        private void DrawTimes()
        {
            DrawLabel(txtCurrentTime, 0.2f, YTimesFactor);
            DrawLabel(txtBestTimeLabel, 0.525f, YTimesFactor);
            DrawLabel(txtBestTimeValue, 0.8f, YTimesFactor);
        }

        private void DrawScores()
        {
            // When the best score is 0 or less, the best-score row is skipped and the gain/total
            // row takes its place at `YScoresFactor`.
            YPositionFactor = YScoresFactor;
            if (bestScore > 0)
            {
                DrawLabel(txtCurrentScore, 0.2f, YPositionFactor);
                DrawLabel(txtBestScoreLabel, 0.525f, YPositionFactor);
                DrawLabel(txtBestScoreValue, 0.8f, YPositionFactor);
                YPositionFactor += 0.1f;
            }

            DrawLabel(txtAdditionalScore, 0.2f, YPositionFactor);
            DrawLabel(txtTotalScoreLabel, 0.525f, YPositionFactor);
            DrawLabel(txtTotalScoreValue, 0.8f, YPositionFactor);
        }

        private void DrawLabel(string text, float xPositionFactor, float yPositionFactor)
        {
            // Width and height are scaled, and the rectangle is centred on the given fractions.
            // Example: `Width` 400, scale 1, x factor 0.2 gives a width of 120 and x = 80 − 60 =
            // 20.
            float labelWidth = this.labelWidth * ScaleFactor;
            float labelHeight = 40 * ScaleFactor;

            float x = Width * ScaleFactor * xPositionFactor - labelWidth * 0.5f;
            float y = Height * ScaleFactor * yPositionFactor - labelHeight * 0.5f;
            var labelRect = new Rect(x, y, labelWidth, labelHeight);

            GUI.Label(labelRect, text, textStyle);
        }

        /// <summary>
        /// The added component must live on the same GameObject later passed to the `Start*`
        /// methods. iTween sends its `onupdate` callbacks by name to that object.
        /// </summary>
        public void SetupAnimations(GameObject target)
        {
            congratulationsAnimationBehaviour = target.AddComponent<CongratulationsAnimationBehaviour>();
            congratulationsAnimationBehaviour.Delegate = this;
        }

        /// <summary>
        /// Does nothing when there is no gain. Otherwise, after a 1 s delay, it counts the "+"
        /// value down to 0 and the total up by the same amount over 1 s, in parallel.
        /// </summary>
        public void StartTotalScoreAnimation(GameObject target)
        {
            if (additionalScore <= 0)
            {
                return;
            }

            var duration = 1f;
            var delay = 1f;
            
            var hashtable = new Hashtable();
            hashtable.Add("from", additionalScore);
            hashtable.Add("to", 0);
            hashtable.Add("onupdate", "UpdateAdditionalScore");
            hashtable.Add("onupdateparams", "int");
            hashtable.Add("time", duration);
            hashtable.Add("delay", delay);
            hashtable.Add("easetype", iTween.EaseType.linear);
            iTween.ValueTo(target, hashtable);

            hashtable = new Hashtable();
            hashtable.Add("from", totalScore - additionalScore);
            hashtable.Add("to", totalScore);
            hashtable.Add("onupdate", "UpdateTotalScoreValue");
            hashtable.Add("onupdateparams", "int");
            hashtable.Add("time", duration);
            hashtable.Add("delay", delay);
            hashtable.Add("easetype", iTween.EaseType.linear);
            iTween.ValueTo(target, hashtable);
        }

        /// <summary>
        /// Fades all three dragons from 0 to 1, gold and gray alike. Each fade lasts 0.3 s,
        /// starting at 1 s, 1.3 s and 1.6 s, so they appear one after another.
        /// </summary>
        public void StartGoldDragonsAnimation(GameObject target)
        {
            float duration = 0.3f;
            float delay = 1f;

            var hashtable = new Hashtable();
            hashtable.Add("from", 0f);
            hashtable.Add("to", 1f);
            hashtable.Add("onupdate", "UpdateFirstDragonAlpha");
            hashtable.Add("onupdateparams", "float");
            hashtable.Add("time", duration);
            hashtable.Add("delay", delay);
            hashtable.Add("easetype", iTween.EaseType.linear);
            iTween.ValueTo(target, hashtable);

            delay += duration;
            hashtable = new Hashtable();
            hashtable.Add("from", 0f);
            hashtable.Add("to", 1f);
            hashtable.Add("onupdate", "UpdateSecondDragonAlpha");
            hashtable.Add("onupdateparams", "float");
            hashtable.Add("time", duration);
            hashtable.Add("delay", delay);
            hashtable.Add("easetype", iTween.EaseType.linear);
            iTween.ValueTo(target, hashtable);

            delay += duration;
            hashtable = new Hashtable();
            hashtable.Add("from", 0f);
            hashtable.Add("to", 1f);
            hashtable.Add("onupdate", "UpdateThirdDragonAlpha");
            hashtable.Add("onupdateparams", "float");
            hashtable.Add("time", duration);
            hashtable.Add("delay", delay);
            hashtable.Add("easetype", iTween.EaseType.linear);
            iTween.ValueTo(target, hashtable);
        }

        /// <summary>
        /// Called by iTween through `CongratulationsAnimationBehaviour`. The new text shows on the
        /// next `Draw`.
        /// </summary>
        public void UpdateAdditionalScore(int score)
        {
            txtAdditionalScore = "+" + score;
        }

        public void UpdateTotalScoreValue(int score)
        {
            txtTotalScoreValue = score.ToString();
        }

        public void UpdateFirstDragonAlpha(float alpha)
        {
            firstDragonAlpha = alpha;
        }

        public void UpdateSecondDragonAlpha(float alpha)
        {
            secondDragonAlpha = alpha;
        }

        public void UpdateThirdDragonAlpha(float alpha)
        {
            thirdDragonAlpha = alpha;
        }

        /// <summary>
        /// Vertical row positions as fractions of window height. The button subclass overrides them
        /// to move rows up.
        /// </summary>
        protected virtual float YDragonsFactor { get { return 0.25f; } }
        protected virtual float YTimesFactor { get { return 0.5f; } }
        protected virtual float YScoresFactor { get { return 0.6f; } }
    }

    /// <summary>
    /// Lives on the target GameObject so iTween's name-based callbacks can reach it. `Delegate`
    /// must be set, as `SetupAnimations` does, before any callback arrives.
    /// </summary>
    internal class CongratulationsAnimationBehaviour : MonoBehaviour
    {
        public CongratulationsModalWindowDrawer Delegate;

        private void UpdateAdditionalScore(int score)
        {
            Delegate.UpdateAdditionalScore(score);
        }

        private void UpdateTotalScoreValue(int score)
        {
            Delegate.UpdateTotalScoreValue(score);
        }

        private void UpdateFirstDragonAlpha(float alpha)
        {
            Delegate.UpdateFirstDragonAlpha(alpha);
        }

        private void UpdateSecondDragonAlpha(float alpha)
        {
            Delegate.UpdateSecondDragonAlpha(alpha);
        }

        private void UpdateThirdDragonAlpha(float alpha)
        {
            Delegate.UpdateThirdDragonAlpha(alpha);
        }
    }

    /// <summary>
    /// Maps `LevelResult` fields onto the constructors' arguments; `Stars` becomes the count of
    /// gold dragons.
    /// </summary>
    public static class CongratulationsModalWindowDrawerFactory
    {
        /// <summary>
        /// The total argument is taken from result.TotalScore, and the number of gold icons from
        /// result.Stars.
        /// </summary>
        public static CongratulationsModalWindowDrawer Make(ModalWindowDrawerBaseStyle baseStyle, LevelResult result, StringHelper stringHelper, GUIStyle textStyle, GUIHelper guiHelper,
            Texture2D goldDragon, Texture2D grayDragon)
        {
            return new CongratulationsModalWindowDrawer(baseStyle, stringHelper, result.Time, result.BestTime, result.Score, result.BestScore, 
                                                        result.TotalScore, result.Stars, goldDragon, grayDragon, textStyle, guiHelper);
        }

        /// <summary>
        /// The same mapping, plus a button style, for the variant with a flashing next button.
        /// </summary>
        public static CongratulationsWithButtonModalWindowDrawer Make(ModalWindowDrawerBaseStyle baseStyle, LevelResult result, StringHelper stringHelper, 
                                                                      GUIStyle textStyle, GUIStyle buttonStyle, GUIHelper guiHelper,
                                                                      Texture2D goldDragon, Texture2D grayDragon)
        {
            return new CongratulationsWithButtonModalWindowDrawer(baseStyle, stringHelper, result.Time, result.BestTime, result.Score, result.BestScore,
                                                                  result.TotalScore, result.Stars, goldDragon, grayDragon, textStyle, buttonStyle, guiHelper);
        }
    }
}
