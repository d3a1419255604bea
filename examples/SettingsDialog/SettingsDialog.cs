using System;
using System.Drawing;
using System.Windows.Forms;

using Mirilix.SDK;
using Mirilix.Tab;

namespace Mirilix.Examples
{
	/// <summary>
	/// Plays the office add-in's settings dialog: one tab, with OK and Cancel wired to it.
	/// Start: SettingsDialog.exe word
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
			ConversionSettings settings = new ConversionSettings("Word");
			return new SettingsDialog(new WordConversionSettingsTab(), new DialogPlugin(settings, new DialogDoc("Document1.doc", null)));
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
}
