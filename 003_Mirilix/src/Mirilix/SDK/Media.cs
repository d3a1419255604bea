namespace Mirilix.SDK
{
	public enum pbPageSetupTypeEnu
	{
		/// <summary> The application's own default page setup. </summary>
		pbPageSetupTypeDefault,
		/// <summary> The user's own page setup. </summary>
		pbPageSetupTypeCustom,
		/// <summary> A page setup shared by every user of the site. </summary>
		pbPageSetupTypeSite
	}

	/// <summary>
	/// A paper size the application offers, in inches.
	/// </summary>
	public class Media
	{
		public Media(string pMediaName, double pWidth, double pHeight, bool pDisplay)
		{
			MediaName = pMediaName;
			Width = pWidth;
			Height = pHeight;
			Display = pDisplay;
		}

		public string MediaName { get; private set; }
		public double Width { get; private set; }
		public double Height { get; private set; }
		/// <summary> Whether the paper is offered in the paper size list. </summary>
		public bool Display { get; private set; }

		public override string ToString()
		{
			return MediaName;
		}
	}
}
