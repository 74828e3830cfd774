namespace QuaneLio.Common.Advertising.API
{
    /// <summary>
    /// Common base of the banner and interstitial controller delegates: what an ad controller
    /// reports to (its ad manager).
    /// </summary>
    public interface IAdControllerDelegate
    {
    }
}
