namespace QuaneLio.Common.BL.SocialFacebook
{
	/// <summary>
	/// GameManagerBase imports this namespace but uses nothing from it; this type only makes the
	/// namespace exist.
	/// </summary>
	internal static class NamespacePlaceholder
	{
	}
}
