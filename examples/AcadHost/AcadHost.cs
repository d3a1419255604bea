using System;
using System.IO;

using Mirilix.FenviRex;
using Mirilix.Interop.acad15;

namespace Mirilix.Examples
{
	/// <summary>
	/// Does the CAD host's part: starts the stand-in application, loads the add-in, opens the
	/// drawing named on the command line and runs the host's "create PDF" command.
	/// Start: AcadHost.exe drawing.dwg
	/// </summary>
	public static class AcadHost
	{
		[STAThread]
		public static void Main(string[] args)
		{
			AcadApplication app = new AcadApplication("15.06s (LMS Tech)", Path.Combine(Path.GetTempPath(), "acad15"));
			AcadPlugin plugin = new AcadPlugin(new int[] { 1501 });
			plugin.Initialize(app);
			app.Documents.Open(args[0]);
			plugin.ConvertToPDF(IntPtr.Zero);
		}
	}
}
