/*
 * Supplies casual mahjong values for two rating-prompt settings overridden from the shared rating
 * helper, passing its dependencies unchanged to the base constructor.
 */
using QuaneLio.Common.App;
using QuaneLio.Common.Rating.Impl;
using QuaneLio.Common.Rating.Impl.UI;
using UnityEngine;

namespace QuaneLio.Games.CasualMahjong.Rating
{
    public class CasualMahjongRatingHelper : RatingHelperBase
    {
        public CasualMahjongRatingHelper(ModalWindowManager modalWindowManager, RatingWindowDrawer ratingWindowDrawer, IApplication application) : base(modalWindowManager, ratingWindowDrawer, application)
        {
        }

        protected override int GamesCompletedUntilPrompt {
            // The count of completed games is fixed at two.
            get { return 2; }
        }

        protected override double RemindIntervalInMilliseconds {
            // 604800000 ms is seven days: 1000 × 60 × 60 × 24 × 7.
            get { return 604800000d; }
        }
    }
}
