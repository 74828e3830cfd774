/*
 * Pairs a picture with a progress value clamped to 0–1; for example, 1.3 becomes 1 and −0.2
 * becomes 0.
 */
using UnityEngine;

namespace QuaneLio.MahjongBase.Progress
{
    public class SocialProgressViewEntry
    {
        public SocialProgressViewEntry(Texture2D picture, float progress)
        {
            Picture = picture;

            float result = Mathf.Min(progress, 1.0f);
            result = Mathf.Max(result, 0f);

            Progress = result;
        }

        public Texture2D Picture { get; private set; }

        public float Progress { get; private set; }
    }
}
