using QuaneLio.Common.Advertising.API;

namespace QuaneLio.Common.Advertising.Impl
{
    /// <summary>
    /// Translates the <see cref="AdvertisementType"/> into string representation name
    /// </summary>
    public static class AdvertisementTypeNamer 
    {
        /// <summary>
		/// Gets the name of the specified <see cref="AdvertisementType"/>.
		/// </summary>
		/// <returns>The name.</returns>
		/// <param name="type">String representation of the <see cref="AdvertisementType"/></param>
        public static string GetName(AdvertisementType type)
        {
            // Uses the enum member name, so renaming a member changes this string.
            return type.ToString();
        }
    }
}
