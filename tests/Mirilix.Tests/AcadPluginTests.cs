/*
 * Tests of the CAD add-in run against the acad15 host classes. Each test gets a fresh temp folder
 * holding a drawing with two layouts listed out of tab order, two named views and an active
 * layout, plus a new host application and a started plugin. Dispose deletes that folder, the PC3
 * folder in common application data and the saved "AutoCAD" settings. Tests that plot call
 * InstallPrinters first. Plotted pages end in a PubDoc saved to disk, and the tests search the
 * written file for the text each page carries, such as "(layout Sheet A)".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Mirilix.Examples;
using Mirilix.FenviRex;
using Mirilix.Interop.acad15;
using Mirilix.SDK;
using Mirilix.Utilities.GUI;
using Xunit;

namespace Mirilix.Tests
{
	public class AcadPluginTests : IDisposable
	{
		/// <summary>
		/// Every file a test writes, including the host folder, lies under this folder, so deleting
		/// it clears a test's files in one step.
		/// </summary>
		private static readonly string FOLDER = Path.Combine(Path.GetTempPath(), "AcadPluginTests");
		private static readonly string DRAWING = Path.Combine(FOLDER, "Drawing.dwg");
		private readonly AcadApplication m_oApp;
		/// <summary>
		/// Started by the constructor on m_oApp. Tests that need another host version start their
		/// own plugin through Start.
		/// </summary>
		private readonly TestPlugin m_oPlugin;

		/// <summary> The add-in, with its own save-as events raised as a conversion raises them. </summary>
		private class TestPlugin : AcadPlugin
		{
			public TestPlugin() : base(new[] { 1501 })
			{
			}

			/// <summary>
			/// pEnd false raises the begin event and true raises the end event. The first test
			/// expects DWFEnabled to be true only between the two.
			/// </summary>
			public void SaveAs(string pFileName, bool pEnd)
			{
				if (pEnd) OnSaveAsEndStub(pFileName); else OnSaveAsBeginStub(pFileName);
			}
		}

		public AcadPluginTests()
		{
			// Runs the cleanup before setting up, so files or settings left by a run that never
			// reached Dispose cannot change the result.
			Dispose();
			Directory.CreateDirectory(FOLDER);
			// Sheet B is listed before Sheet A but has tab order 2 against 1, so the tests can
			// tell tab order from file order. "active Sheet B" makes Sheet B the document's
			// ActiveLayout.
			File.WriteAllLines(DRAWING, new[] { "layout 2 Sheet B", "layout 1 Sheet A", "view Front", "view Top", "active Sheet B" });
			// The host folder lies under FOLDER, and AcadPreferencesFiles creates Plotters, PMP
			// Files and Drv inside it.
			m_oApp = new AcadApplication("15.06s (LMS Tech)", Path.Combine(FOLDER, "host"));
			m_oPlugin = Start(m_oApp);
		}

		public void Dispose()
		{
			if (Directory.Exists(FOLDER))
				Directory.Delete(FOLDER, true);
			// PC3 lies outside FOLDER, so it must be deleted on its own.
			if (Directory.Exists(PC3))
				Directory.Delete(PC3, true);
			Ui.ClearSettings("AutoCAD");
		}

		private static string PC3
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mirilix Software", "Pushbutton PDF", "AutoCAD", "PC3"); }
		}

		/// <summary> The add-in as the host starts it, reading the host's version afresh. </summary>
		private static TestPlugin Start(AcadApplication pApp)
		{
			// Sets the private static cache_Version back to -1 through reflection, so a plugin
			// started on a host with another version string reads that version instead of the one
			// kept by an earlier plugin. PrinterIsChosenByHostVersionAndLineQuality depends on
			// this for "15.0" and "16.1".
			typeof(AcadPlugin).GetField("cache_Version", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1.0);
			TestPlugin plugin = new TestPlugin();
			plugin.Initialize(pApp);
			return plugin;
		}

		/// <summary> The program's printers and paper files, as its installation lays them. </summary>
		private static void InstallPrinters()
		{
			Directory.CreateDirectory(PC3);
			// Each file holds its own name as text, so a later read can tell an untouched copy
			// from a file the test has rewritten.
			foreach (string file in new[] { "Mirilix PDF7 Printer HighRes.pc3", "Mirilix DWF7.pc3", "Mirilix PDF.pmp", "Mirilix DWF.pmp" })
				File.WriteAllText(Path.Combine(PC3, file), file);
		}

		private AcadNativeDoc OpenDrawing()
		{
			m_oApp.Documents.Open(DRAWING);
			// The cast expects the plugin to wrap the host's active document in an AcadNativeDoc.
			return (AcadNativeDoc)m_oPlugin.GetActiveDoc();
		}

		private ConversionSettings Settings
		{
			get { return m_oPlugin.GlobalConversionSettings; }
		}

		[Fact]
		public void StartsInTheHostAndFollowsItsDocuments()
		{
			List<string> opened = new List<string>(), saved = new List<string>();
			m_oPlugin.OnDocOpen += opened.Add;
			m_oPlugin.OnDocSave += saved.Add;
			AcadDocument drawing = m_oApp.Documents.Open(DRAWING);
			Assert.Equal(DRAWING, m_oPlugin.GetActiveDoc().FullName);
			m_oApp.Documents.Add();
			// Open passes the full path to EndOpen, but the new drawing from Add is expected by
			// its Name "Drawing1.dwg", because its FullName stays "" until it is saved.
			Assert.Equal(new[] { DRAWING, "Drawing1.dwg" }, opened);
			drawing.Save();
			Assert.Equal(new[] { DRAWING }, saved);

			// The extension is upper case here, and DWF output is still expected to switch on.
			m_oPlugin.SaveAs(Path.Combine(FOLDER, "Drawing.DWF"), false);
			Assert.True(m_oPlugin.DWFEnabled);
			m_oPlugin.SaveAs(Path.Combine(FOLDER, "Drawing.DWF"), true);
			Assert.False(m_oPlugin.DWFEnabled);
		}

		[Fact]
		public void RegistrationRefusesAndNothingIsConverted()
		{
			InstallPrinters();
			OpenDrawing();
			Settings.SetString("PromptForFileName", false);
			Ui.CloseWhenShown();
			// RegistrationService.IsRegistered always returns false, so the conversion is expected
			// to fail before any PDF is written and to leave the host's printer folder unchanged.
			Assert.False(m_oPlugin.ConvertToPDF(IntPtr.Zero));
			Assert.False(File.Exists(Path.ChangeExtension(DRAWING, ".pdf")));
			Assert.Equal(Path.Combine(FOLDER, "host", "Plotters"), m_oApp.Preferences.Files.PrinterConfigPath);
		}

		[Fact]
		public void ConvertPlotsTheChosenLayoutsInOrderIntoThePdf()
		{
			InstallPrinters();
			AcadNativeDoc doc = OpenDrawing();
			// 0 lists only the active layout, Sheet B. 2 lists the named views in file order. 1
			// lists the layouts by tab order, so Sheet A (tab 1) comes before Sheet B (tab 2), and
			// Model (tab 0) leads only when IncludeModel is true.
			Settings.SetString("WhatToPlot", 0);
			Assert.Equal(new[] { "Sheet B" }, m_oPlugin.GetPlotLayoutList(doc));
			Settings.SetString("WhatToPlot", 2);
			Assert.Equal(new[] { "Front", "Top" }, m_oPlugin.GetPlotLayoutList(doc));
			Settings.SetString("WhatToPlot", 1);
			Settings.SetString("IncludeModel", false);
			Assert.Equal(new[] { "Sheet A", "Sheet B" }, m_oPlugin.GetPlotLayoutList(doc));
			Settings.SetString("IncludeModel", true);
			string[] layouts = m_oPlugin.GetPlotLayoutList(doc);
			Assert.Equal(new[] { "Model", "Sheet A", "Sheet B" }, layouts);

			string pdf = Path.Combine(FOLDER, "Drawing.pdf");
			PubDoc pubDoc = new PubDoc();
			Assert.Equal(AddToPubDocResultEnu.atpdOK, doc.PlotLayoutToPubDoc(pubDoc, layouts, Settings.GetJobOptsCopy(), true, false, null, pdf));
			// Adds to the same pubDoc as the call above: three layout pages plus the view Top,
			// which gives the "/Count 4" checked below.
			Assert.Equal(AddToPubDocResultEnu.atpdOK, doc.PlotLayoutToPubDoc(pubDoc, new[] { "Top" }, Settings.GetJobOptsCopy(), true, true, null, pdf));
			// The host's printer folder is set back once the plot is done.
			Assert.Equal(Path.Combine(FOLDER, "host", "Plotters"), m_oApp.Preferences.Files.PrinterConfigPath);
			Assert.Equal(pbSaveAsResultEnu.pbsrOK, pubDoc.SaveAs(IntPtr.Zero, new[] { 1501 }, pdf, "AutoCAD"));

			string text = File.ReadAllText(pdf);
			Assert.StartsWith("%PDF-", text);
			Assert.Contains("/Count 4", text);
			int model = text.IndexOf("(layout Model)"), sheetA = text.IndexOf("(layout Sheet A)"), sheetB = text.IndexOf("(layout Sheet B)");
			// Checking model > 0 also proves each text was found, since IndexOf gives -1 for a
			// missing one. The chain of comparisons checks that the page order matches the order
			// of the two calls.
			Assert.True(model > 0 && model < sheetA && sheetA < sheetB && sheetB < text.IndexOf("(view Top)"));
			// At host version 15.06 with default settings the high-resolution PDF7 plotter is
			// expected.
			Assert.Contains("(plotter Mirilix PDF7 Printer HighRes.pc3)", text);

			// Without the program's printers nothing is plotted.
			Directory.Delete(PC3, true);
			// With the PC3 folder gone, the same plot is expected to fail instead of adding pages.
			Assert.NotEqual(AddToPubDocResultEnu.atpdOK, doc.PlotLayoutToPubDoc(new PubDoc(), layouts, Settings.GetJobOptsCopy(), true, false, null, pdf));
		}

		[Fact]
		public void DwfTargetPlotsThroughTheDwfPrinter()
		{
			InstallPrinters();
			AcadNativeDoc doc = OpenDrawing();
			// Only the begin event is raised, so DWF output stays on for the plot below.
			m_oPlugin.SaveAs(Path.Combine(FOLDER, "Drawing.dwf"), false);
			string dwf = Path.Combine(FOLDER, "Drawing.dwf");
			PubDoc pubDoc = new PubDoc();
			Assert.Equal(AddToPubDocResultEnu.atpdOK, doc.PlotLayoutToPubDoc(pubDoc, new[] { "Sheet A" }, Settings.GetJobOptsCopy(), true, false, null, dwf));
			pubDoc.SaveAs(IntPtr.Zero, new[] { 1501 }, dwf, "AutoCAD");
			Assert.Contains("(plotter Mirilix DWF7.pc3)", File.ReadAllText(dwf));
			Assert.True(File.Exists(Path.Combine(m_oApp.Preferences.Files.PrinterDescPath, "Mirilix DWF.pmp")));
		}

		[Fact]
		public void PrinterIsChosenByHostVersionAndLineQuality()
		{
			// The version is read from "15.06s (LMS Tech)" as 15.06.
			Assert.Equal(15.06, m_oPlugin.GetAutocadVersion());
			Assert.Equal("Mirilix PDF7 Printer HighRes.pc3", m_oPlugin.GetMirilixPrinter());
			Settings.SetString("LineQuality", 1);
			Assert.Equal("Mirilix PDF7 Printer MidRes.pc3", m_oPlugin.GetMirilixPrinter());

			TestPlugin plugin = Start(new AcadApplication("15.0", Path.Combine(FOLDER, "host")));
			Assert.Equal("Mirilix PDF6 Printer HighRes.pc3", plugin.GetMirilixPrinter());
			plugin.GlobalConversionSettings.SetString("UseHeidiPSDriver", true);
			plugin.GlobalConversionSettings.Update();
			// The PS6 plotter is expected only after the setting is both set and committed with
			// Update.
			Assert.Equal("Mirilix PS6 HighRes.pc3", plugin.GetMirilixPrinter());

			// For version 16.1 no plotter name is expected.
			Assert.Equal("", Start(new AcadApplication("16.1", Path.Combine(FOLDER, "host"))).GetMirilixPrinter());
		}

		[Fact]
		public void HostPrinterPreferencesAreSetAndRestored()
		{
			string original = m_oApp.Preferences.Files.PrinterConfigPath;
			// Before the printers are installed, the call is expected to fail and leave the host's
			// folder as it was.
			Assert.False(m_oPlugin.AcadSetPrefs(true));
			Assert.Equal(original, m_oApp.Preferences.Files.PrinterConfigPath);

			InstallPrinters();
			Assert.True(m_oPlugin.AcadSetPrefs(true));
			Assert.Equal(m_oPlugin.GetPC3Folder(true), m_oApp.Preferences.Files.PrinterConfigPath);
			string copied = Path.Combine(m_oApp.Preferences.Files.PrinterDescPath, "Mirilix PDF.pmp");
			Assert.True(File.Exists(copied));
			Assert.True(m_oPlugin.PmpTicks() > 0);
			Assert.True(m_oPlugin.AcadResetPrefs());
			Assert.Equal(original, m_oApp.Preferences.Files.PrinterConfigPath);
			// A second reset has nothing left to restore and is expected to return false.
			Assert.False(m_oPlugin.AcadResetPrefs());

			// The paper file is copied once: an existing one is kept.
			File.WriteAllText(Path.Combine(PC3, "Mirilix PDF.pmp"), "newer");
			m_oPlugin.AcadSetPrefs(true);
			// The copy still holds the installed text, not "newer".
			Assert.Equal("Mirilix PDF.pmp", File.ReadAllText(copied));
		}

		[Fact]
		public void BatchModeSetsAndRestoresTheSystemVariables()
		{
			AcadDocument drawing = OpenDrawing().AcadDoc;
			AcadDocument active = m_oApp.Documents.Add();
			Assert.True(m_oPlugin.SetBatchEnabled());
			// The expected values are ACADLSPASDOC 0, PLQUIET 1 and FILEDIA 0 on the active
			// drawing, and FILEDIA 0 on the other open drawing too. The reset below is expected to
			// bring back the defaults the host sets, 1, 0 and 1.
			Assert.Equal(new short[] { 0, 1, 0, 0 }, new[] { m_oPlugin.GetVar(active, "ACADLSPASDOC"), m_oPlugin.GetVar(active, "PLQUIET"), m_oPlugin.GetVar(active, "FILEDIA"), m_oPlugin.GetVar(drawing, "FILEDIA") });
			Assert.True(m_oPlugin.ResetBatchEnabled());
			Assert.Equal(new short[] { 1, 0, 1, 1 }, new[] { m_oPlugin.GetVar(active, "ACADLSPASDOC"), m_oPlugin.GetVar(active, "PLQUIET"), m_oPlugin.GetVar(active, "FILEDIA"), m_oPlugin.GetVar(drawing, "FILEDIA") });

			// In single-document mode the user is offered the switch, and batch works once it is made.
			m_oApp.Preferences.System.SingleDocumentMode = true;
			// Reading Handle creates the form's window.
			m_oPlugin.Hwnd = new Form().Handle; // the host's window, which owns the prompt
			Ui.WhenShown<Form>(form => form.DialogResult = DialogResult.OK);
			Assert.True(m_oPlugin.SetBatchEnabled());
			Assert.False(m_oApp.Preferences.System.SingleDocumentMode);
		}

		[Fact]
		public void UnsavedDrawingsAreListedAndQuitClosesEveryDrawing()
		{
			OpenDrawing();
			m_oApp.Documents.Add();
			// The opened drawing has a file, so Saved is true, while the drawing from Add has
			// FullName "" and stays unsaved. Only the new drawing is listed.
			Assert.Equal(new[] { "Drawing1.dwg" }, m_oPlugin.GetUnsavedFileList());
			m_oPlugin.QuitApp();
			Assert.Equal(0, m_oApp.Documents.Count);
			Assert.Empty(m_oPlugin.GetUnsavedFileList());
		}

		[Fact]
		public void TextBoxesKeepTheirNumberRoundedToTheUnit()
		{
			PushbuttonTextBox box = new PushbuttonTextBox { Attachment = new Units(2), Text = "3.14159" };
			m_oPlugin.OnTextFormat(box);
			// Math.Round(3.14159, 2) gives 3.14, and Data is expected to hold that double.
			Assert.Equal("3.14", box.Text);
			Assert.Equal(3.14, box.Data);
			box.Text = "wide";
			m_oPlugin.OnTextFormat(box);
			// Units.FormatTextBox on its own would throw here, because double.Parse rejects
			// "wide". OnTextFormat is expected to show 0 instead.
			Assert.Equal("0", box.Text);
			Assert.Equal(0.0, box.Data);

			// The spreadsheet tab's plain text boxes keep their number too.
			TextBox plain = new TextBox { Text = "8.50" };
			// A plain TextBox has no Units attached. "8.50" is expected to come back as "8.5",
			// with no rounding to fixed decimals.
			new DialogPlugin(null, null).OnTextFormat(plain);
			Assert.Equal("8.5", plain.Text);
			plain.Text = "A4";
			new DialogPlugin(null, null).OnTextFormat(plain);
			Assert.Equal("0", plain.Text);
		}

		[Fact]
		public void JobOptionsAreListedFromTheSettingsFolder()
		{
			RegistryKey key = Registry.LocalMachine.CreateSubKey(AcadPlugin.APP_REG_KEY);
			try
			{
				// Only files ending in .JobOptions are expected, named without the extension, so
				// notes.txt is left out.
				foreach (string file in new[] { "Press.JobOptions", "Screen.JobOptions", "notes.txt" })
					File.WriteAllText(Path.Combine(FOLDER, file), "");
				key.SetValue("SettingsFolder", FOLDER);
				List<string> names = new List<string>((string[])AcadUtil.GetJobOptions().ToArray(typeof(string)));
				// Sorted before comparing, since the order in which files are listed is not fixed.
				names.Sort();
				Assert.Equal(new[] { "Press", "Screen" }, names);
				key.SetValue("SettingsFolder", Path.Combine(FOLDER, "missing"));
				Assert.Empty(AcadUtil.GetJobOptions());
			}
			finally
			{
				// Removes only the value and leaves the key, so the test folder is not named as
				// the settings folder after the test.
				key.DeleteValue("SettingsFolder");
				key.Close();
			}
		}

		[Fact]
		public void SupportedFilesAndPlotChoices()
		{
			Assert.Equal(new[] { "AutoCAD Drawing (*.dwg)|*.dwg" }, m_oPlugin.SupportedFileTypes.ToArray());
			Assert.Equal(new[] { ".dwg" }, m_oPlugin.SupportedFileExtensions.ToArray());
			// Nine plot choices are expected for batch conversion, one of them "All Model Views".
			Assert.Equal(9, m_oPlugin.BatchSupportedWhatToPlot.Count);
			Assert.Contains("All Model Views", m_oPlugin.BatchSupportedWhatToPlot.ToArray());
			Assert.Equal("Layout", m_oPlugin.PageDescriptor);
		}
	}
}
