/*
 * Visibility provider that always reports ad impressions as not visible, for use where no
 * advertising runs.
 */
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullAdVisibilitityProvider : IAdVisibilitityProvider
    {
        public NullAdVisibilitityProvider()
        {
        }

        #region IAdVisibilitityProvider implementation

        public bool IsAdImpressionVisible
        {
            get { return false; }
        }

        #endregion
    }
}
