using QuaneLio.Common.ML.API.SocialFacebook;
using UnityEngine;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	/// <summary>
	/// A social-network user. Two users are equal when they have the same ID (users without an ID
	/// are equal only to themselves), so one person found twice counts once.
	/// </summary>
	public class User : IUser
	{
		private Texture _picture;

		public event PictureChangedHandler PictureChanged;

		#region IUser implementation

		public string ID { get; set; }

		public string FirstName { get; set; }

		/// <summary>
		/// Raises PictureChanged with the new texture when a different one is set.
		/// </summary>
		public Texture Picture
		{
			get { return _picture; }
			set
			{
				if ((object)_picture != (object)value)
				{
					_picture = value;
					OnPictureChanged(value);
				}
			}
		}

		#endregion

		private void OnPictureChanged(Texture picture)
		{
			if (PictureChanged != null)
			{
				PictureChanged(picture);
			}
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			User other = obj as User;
			return other != null && ID != null && ID == other.ID;
		}

		public override int GetHashCode()
		{
			return ID != null ? ID.GetHashCode() : base.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("[User: ID={0}, FirstName={1}, Picture={2}]", ID, FirstName, Picture);
		}
	}
}
