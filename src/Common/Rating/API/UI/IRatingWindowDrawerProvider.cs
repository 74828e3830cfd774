/*
 * Returns the concrete RatingWindowDrawer, built with a locale helper.
 */
using QuaneLio.Common.Localization;
using UnityEngine;

namespace QuaneLio.Common.Rating.API.UI {

    public interface IRatingWindowDrawerProvider {
        Common.Rating.Impl.UI.RatingWindowDrawer RatingWindow(ILocaleHelper localeHelper);
    }
}
