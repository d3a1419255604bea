/*
 * Fills three controls from a ConversionSettings object when the form is built and writes their
 * state back into it on OK. The writes go through SetString and change only the in-memory values.
 * ConversionSettings.Update stores them in the registry, and Restore drops them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Mirilix.SDK.GUI
{
	/// <summary>
	/// Edits the quality settings: draft lines (LineQuality), the image resolution (ImageResDPI,
	/// "[Default]" stored as "-1") and line merge (LineMergeOn). OK writes them into the settings.
	/// </summary>
	public class AdvancedSettingsForm : Form
	{
		private readonly ConversionSettings m_oSettings;
		private CheckBox checkBoxDraft;
		private ComboBox comboBoxImageRes;
		private CheckBox checkBoxLineMerge;

		public AdvancedSettingsForm(ConversionSettings pSettings)
		{
			m_oSettings = pSettings;
			Text = "Advanced Settings";
			ClientSize = new Size(300, 150);
			FormBorderStyle = FormBorderStyle.FixedDialog;

			checkBoxDraft = new CheckBox { Name = "checkBoxDraft", Text = "Draft line quality", Location = new Point(12, 12), Size = new Size(270, 24) };
			Label labelImage = new Label { Text = "Image resolution (dpi):", Location = new Point(12, 46), Size = new Size(140, 20) };
			comboBoxImageRes = new ComboBox { Name = "comboBoxImageRes", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(160, 42), Size = new Size(120, 24) };
			checkBoxLineMerge = new CheckBox { Name = "checkBoxLineMerge", Text = "Line merge", Location = new Point(12, 76), Size = new Size(270, 24) };
			Controls.AddRange(new Control[] { checkBoxDraft, labelImage, comboBoxImageRes, checkBoxLineMerge });
			GUIUtil.AddOkCancel(this, 300, 112);
			((Button)AcceptButton).Click += OnOk;

			// GetBool is true only for "1" or "true" in any case, so an unset key leaves the box
			// unchecked.
			checkBoxDraft.Checked = m_oSettings.GetBool("LineQuality");
			checkBoxLineMerge.Checked = m_oSettings.GetBool("LineMergeOn");
			string dpi = m_oSettings.GetString("ImageResDPI").Trim();
			// Get falls back to the default list, whose last entry is "[Default]".
			foreach (string item in (ArrayList)m_oSettings.Get("ImageResolutionList"))
			{
				comboBoxImageRes.Items.Add(item);
				if (item.Trim() == dpi)
					comboBoxImageRes.SelectedItem = item;
			}
			// When no item matched, such as a stored "-1" or an unset value, the last entry is
			// chosen, which in the default list is "[Default]".
			if (comboBoxImageRes.SelectedIndex == -1)
				comboBoxImageRes.SelectedIndex = comboBoxImageRes.Items.Count - 1;
		}

		private void OnOk(object sender, EventArgs e)
		{
			m_oSettings.SetString("LineQuality", checkBoxDraft.Checked);
			// A DropDownList combo's Text is its selected item, so "[Default]" goes back to "-1"
			// and any other entry is stored as its number text.
			m_oSettings.SetString("ImageResDPI", comboBoxImageRes.Text == "[Default]" ? "-1" : comboBoxImageRes.Text);
			m_oSettings.SetString("LineMergeOn", checkBoxLineMerge.Checked);
		}
	}
}
