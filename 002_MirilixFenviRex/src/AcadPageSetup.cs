namespace Mirilix.FenviRex
{
	/// <summary>
	/// The paper file and the driver that the program's printers plot with.
	/// </summary>
	internal class AcadPageSetup
	{
		/// <summary>
		/// The paper (media) file of the program's printers, copied from the program's PC3 folder
		/// into the host's printer description folder.
		/// </summary>
		public static string MEDIA_PMP_FILE
		{
			get { return "Mirilix PDF.pmp"; }
		}

		/// <summary>
		/// Whether plotting goes through the host's PostScript driver instead of the program's PDF
		/// printer: the add-in's setting "UseHeidiPSDriver".
		/// </summary>
		public static bool UseHeidiPSDriver()
		{
			return new AcadConversionSettings().GetBool("UseHeidiPSDriver");
		}
	}
}
