using QuaneLio.Common.Advertising.AdMob.API;
using QuaneLio.Common.Advertising.Impl.Base;
using System;

namespace QuaneLio.Common.Advertising.AdMob.Impl
{
    /// <summary>
    /// Ad mob ad network.
    /// </summary>
    public class AdMobAdNetwork : AdNetworkBase
    {
        private AdMobAdAgent agent;
        private readonly IAdMobUnitIDsProvider unitIDsProvider;

        /// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.AdMob.Impl.AdMobAdNetwork"/> class.
		/// </summary>
		/// <param name="unitIDsProvider">Unit ids provider.</param>
        public AdMobAdNetwork(IAdMobUnitIDsProvider unitIDsProvider)
        {
			if (unitIDsProvider == null)
				throw new ArgumentNullException ("unitIDsProvider");

            this.unitIDsProvider = unitIDsProvider;
        }

        protected override void InitAdNetworkAgent()
        {
            // Must run before SetTestModeAds, which uses the agent created here.
            agent = MakeAdMobAdAgent();
        }

        private AdMobAdAgent MakeAdMobAdAgent()
        {
            var ad = AdMobAdAgent.MakeAgent();
            ad.Init(unitIDsProvider);
            return ad;
        }

        protected override void SetTestModeAds(bool testMode)
        {
            agent.SetTestMode(testMode);
        }

        /// <summary>
        /// Gets the name of the <see cref="IAdNetwork"/>.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get
            {
                return AdMobAdNetworkNamer.Name;
            }
        }
    }
}
