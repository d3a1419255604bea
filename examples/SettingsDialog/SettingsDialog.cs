using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Mirilix.SDK;
using Mirilix.Tab;

namespace Mirilix.Examples
{
	/// <summary>
	/// Plays the office add-in's settings dialog: one tab, with OK and Cancel wired to it.
	/// Start: SettingsDialog.exe word|excel
	/// </summary>
	public class SettingsDialog : Form
	{
		public SettingsDialog(ATabin pTab, APlugin pPlugin)
		{
			Text = PushbuttonPub.APP_NAME + " Settings";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(pTab.Width + 16, pTab.Height + 52);
			pTab.Location = new Point(8, 8);
			Controls.Add(pTab);

			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(ClientSize.Width - 172, ClientSize.Height - 36), Size = new Size(75, 26) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(ClientSize.Width - 87, ClientSize.Height - 36), Size = new Size(75, 26) };
			ok.Click += pTab.OnOk;
			cancel.Click += pTab.OnCancel;
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;

			// The dialog hands the plug-in in before the tab loads its settings.
			pTab.Plugin = pPlugin;
			pTab.LoadSettings();
		}

		/// <summary> The dialog as the add-in named pKind shows it. </summary>
		public static SettingsDialog Create(string pKind)
		{
			if (pKind == "excel")
				return CreateFor(new ExcelPageSetupTab(), new ConversionSettings("Excel"), new DialogDoc("Book1.xls", new SpreadsheetPageSetup("Excel")));
			return CreateFor(new WordConversionSettingsTab(), new ConversionSettings("Word"), new DialogDoc("Document1.doc", null));
		}

		/// <summary> The dialog showing pTab, with the add-in's settings and open document. </summary>
		public static SettingsDialog CreateFor(ATabin pTab, ConversionSettings pSettings, ANativeDoc pDoc)
		{
			return new SettingsDialog(pTab, new DialogPlugin(pSettings, pDoc));
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Create(args.Length > 0 ? args[0] : "word").ShowDialog();
		}
	}

	/// <summary>
	/// The add-in's smallest plug-in: it hands the tab its settings and the document.
	/// </summary>
	public class DialogPlugin : APlugin
	{
		public DialogPlugin(ConversionSettings pSettings, ANativeDoc pDoc) : base(new int[0])
		{
			m_oGlobalConversionSettings = pSettings;
			m_oSubActiveDoc = pDoc;
		}
	}

	/// <summary>
	/// The add-in's open document, by name, with its page setup read as saved.
	/// </summary>
	public class DialogDoc : ANativeDoc
	{
		public DialogDoc(string pFullName, APageSetup pPageSetup)
		{
			Initialize(pFullName);
			m_oPageSetup = pPageSetup;
			if (pPageSetup != null)
				pPageSetup.Load(this);
		}

		public override void Initialize(object pNativeDoc)
		{
			m_sFullName = (string)pNativeDoc;
		}
	}

	/// <summary>
	/// The page setup as the spreadsheet program knows it: its default page setup and its papers.
	/// </summary>
	public class SpreadsheetPageSetup : APageSetup
	{
		public SpreadsheetPageSetup(string pAppName) : base(pAppName)
		{
		}

		protected override Hashtable GetDefaultValues(ANativeDoc pDoc)
		{
			Hashtable values = new Hashtable();
			// Margins in points, 72 to the inch.
			values["PaperMarginTop"] = values["PaperMarginBottom"] = 54.0;
			values["PaperMarginLeft"] = values["PaperMarginRight"] = 50.4;
			values["PaperMarginHeader"] = values["PaperMarginFooter"] = 21.6;
			values["UseZoom"] = 1;
			values["Zoom"] = 100;
			values["FitToPagesTall"] = values["FitToPagesWide"] = 1;
			values["PrintComments"] = -4142;
			values["PageOrientation"] = 1;
			values["Medias"] = new ArrayList(new Media[] {
				new Media("Letter", 8.5, 11, true), new Media("Legal", 8.5, 14, true),
				new Media("A4", 8.27, 11.69, true), new Media("A3", 11.69, 16.54, true), new Media("Envelope #10", 4.12, 9.5, false) });
			return values;
		}
	}
}
