namespace QuaneLio.Common.RemoteConfiguration.API
{
    /// <summary>
    /// Placeholder so the namespace exists: files import it but use nothing from it.
    /// </summary>
    internal static class RemoteConfigurationNamespace
    {
    }
}
