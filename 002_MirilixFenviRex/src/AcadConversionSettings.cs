using Mirilix.SDK;

namespace Mirilix.FenviRex
{
	/// <summary>
	/// The add-in's conversion settings, kept under the application name "AutoCAD".
	/// </summary>
	internal class AcadConversionSettings : ConversionSettings
	{
		public AcadConversionSettings() : base("AutoCAD")
		{
			m_oDefaults["DefaultFileType"] = ".pdf";
			m_oDefaults["PromptForFileName"] = "1";
			m_oDefaults["IncludeModel"] = "1";
		}
	}
}
