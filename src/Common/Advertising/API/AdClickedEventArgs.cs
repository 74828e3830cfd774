using System;

namespace QuaneLio.Common.Advertising.API
{
	/// <summary>
	/// Ad click event arguments.
	/// Represents the event that occurs when the user click on an <see cref="IAdvertisement"/>.
	/// </summary>
	public class AdClickedEventArgs : EventArgs
	{
		/// <summary>
		/// The <see cref="IAdvertisement"/> that was clicked.
		/// </summary>
		public readonly IAdvertisement Ad;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneLio.Common.Advertising.API.AdClickedEventArgs"/> class.
		/// </summary>
		/// <param name="ad"> Ad. </param>
		public AdClickedEventArgs(IAdvertisement ad)
        {
			// A null ad is rejected here, so handlers of the click event can always read Ad
			// without a null check.
			if (ad == null)
            {
				throw new ArgumentNullException("ad");
			}

			this.Ad = ad;
		}
	}
}
