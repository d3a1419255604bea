/*
 * Fills three radio buttons and a projects-folder text box from a ConversionSettings object and
 * writes them back into it on OK. The index of the checked button is the value stored under the
 * given key, so the button order must match the stored numbers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mirilix.SDK.GUI
{
	/// <summary>
	/// Where the output goes, stored under the key it is given: "0" beside the document, "1" the
	/// last folder used, "2" the projects folder kept under ProjectsFolder.
	/// </summary>
	public class FolderOptionsForm : Form
	{
		private readonly ConversionSettings m_oSettings;
		private readonly string m_sKey;
		private RadioButton[] m_aOptions;
		private TextBox textBoxProjectsFolder;

		public FolderOptionsForm(ConversionSettings pSettings, string pKey)
		{
			m_oSettings = pSettings;
			m_sKey = pKey;
			Text = "Folder Options";
			ClientSize = new Size(360, 170);
			FormBorderStyle = FormBorderStyle.FixedDialog;

			string[] texts = { "Save beside the document", "Use the last folder", "Use the projects folder:" };
			m_aOptions = new RadioButton[texts.Length];
			for (int i = 0; i < texts.Length; i++)
			{
				m_aOptions[i] = new RadioButton { Name = "radioButtonOption" + i, Text = texts[i], Location = new Point(12, 12 + 28 * i), Size = new Size(330, 24) };
				// The handler reads the text box field when it runs, so the text box must exist
				// before any Checked value changes, as it does here.
				m_aOptions[i].CheckedChanged += delegate { textBoxProjectsFolder.Enabled = m_aOptions[2].Checked; };
				Controls.Add(m_aOptions[i]);
			}
			textBoxProjectsFolder = new TextBox { Name = "textBoxProjectsFolder", Location = new Point(32, 96), Size = new Size(310, 22) };
			Controls.Add(textBoxProjectsFolder);
			GUIUtil.AddOkCancel(this, 360, 132);
			((Button)AcceptButton).Click += OnOk;

			textBoxProjectsFolder.Text = m_oSettings.GetString("ProjectsFolder");
			int option = m_oSettings.GetInt(m_sKey);
			// GetInt gives 0 for text that is not a number, and values outside 0 to 2 also fall
			// back to the first option: a stored "5" checks "Save beside the document".
			m_aOptions[option >= 0 && option < texts.Length ? option : 0].Checked = true;
			textBoxProjectsFolder.Enabled = m_aOptions[2].Checked;
		}

		private void OnOk(object sender, EventArgs e)
		{
			m_oSettings.SetString(m_sKey, Array.FindIndex(m_aOptions, option => option.Checked));
			// The projects folder text is stored even when another option is chosen.
			m_oSettings.SetString("ProjectsFolder", textBoxProjectsFolder.Text);
		}
	}
}
