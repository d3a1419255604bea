using System.Drawing;

namespace Mirilix.Utilities.Brand
{
	/// <summary>
	/// The company's name, site and art as the program shows them.
	/// </summary>
	public static class BrandManager
	{
		public static string CompanyURL
		{
			get { return "https://www.mirilix.com/"; }
		}

		/// <summary> Added to the unknown-error message. </summary>
		public static string ErrorUnknown
		{
			get { return "Please send the log to Mirilix Software support: " + CompanyURL; }
		}

		/// <summary> The long logo. The art is missing: this is a blank placeholder image. </summary>
		public static Image LogoLong
		{
			get
			{
				Bitmap logo = new Bitmap(180, 40);
				using (Graphics g = Graphics.FromImage(logo))
					g.Clear(Color.White);
				return logo;
			}
		}
	}
}
