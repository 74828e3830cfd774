/*
 * Ad network that does nothing: initialisation and test-mode switching are empty overrides of
 * AdNetworkBase, and its name is an empty string.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.Impl.Base;

namespace QuaneLio.Common.Advertising.Impl.Null
{
    public class NullAdNetwork : AdNetworkBase
    {
        public NullAdNetwork()
        {
        }

        protected override void InitAdNetworkAgent()
        {
        }

        protected override void SetTestModeAds(bool testMode)
        {
        }

        public override string Name
        {
            get { return string.Empty; }
        }
    }
}
