/*
 * Edits only the list box's copy of the shared page setup names. On OK it compares that list with
 * the names read when the form opened and applies the difference to the page setup: removed names
 * are deleted, new names are saved from the page setup's current values, and the default is
 * written. Cancel writes nothing, because no file changes before OK.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Mirilix.SDK.GUI
{
	/// <summary>
	/// Lists the shared page setups; adds one from the current values, deletes one and chooses the
	/// default one. OK applies the changes, Cancel drops them.
	/// </summary>
	public class PageSetupManagementForm : Form
	{
		private readonly APageSetup m_oPageSetup;
		private readonly string[] m_aOriginalNames;
		private ListBox listBoxPageSetups;
		private TextBox textBoxName;
		private Label labelDefault;
		private string m_sDefault;

		public PageSetupManagementForm(ANativeDoc pDoc)
		{
			m_oPageSetup = pDoc.PageSetup;
			m_aOriginalNames = m_oPageSetup.GlobalPageSetupNames;
			m_sDefault = m_oPageSetup.DefaultPageSetup;
			Text = "Manage Page Setups";
			ClientSize = new Size(360, 260);
			FormBorderStyle = FormBorderStyle.FixedDialog;

			listBoxPageSetups = new ListBox { Name = "listBoxPageSetups", Location = new Point(12, 12), Size = new Size(230, 160) };
			listBoxPageSetups.Items.AddRange(m_aOriginalNames);
			textBoxName = new TextBox { Name = "textBoxName", Location = new Point(12, 182), Size = new Size(230, 22) };
			labelDefault = new Label { Location = new Point(12, 226), Size = new Size(160, 20) };
			Controls.AddRange(new Control[] { listBoxPageSetups, textBoxName, labelDefault,
				NewButton("buttonAdd", "Add", 180, OnAdd), NewButton("buttonDelete", "Delete", 12, OnDelete), NewButton("buttonDefault", "Set Default", 44, OnSetDefault) });
			GUIUtil.AddOkCancel(this, 360, 222);
			((Button)AcceptButton).Click += OnOk;
			ShowDefault();
		}

		private Button NewButton(string pName, string pText, int pTop, EventHandler pClick)
		{
			Button button = new Button { Name = pName, Text = pText, Location = new Point(254, pTop), Size = new Size(94, 26) };
			button.Click += pClick;
			return button;
		}

		private void ShowDefault()
		{
			labelDefault.Text = "Default: " + m_sDefault;
		}

		private void OnAdd(object sender, EventArgs e)
		{
			string name = textBoxName.Text.Trim();
			// A name is added only if it is not blank, is valid as a file name and is not already
			// listed; Contains compares the strings exactly, so case counts here.
			if (name.Length > 0 && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0 && !listBoxPageSetups.Items.Contains(name))
				listBoxPageSetups.Items.Add(name);
		}

		private void OnDelete(object sender, EventArgs e)
		{
			if (listBoxPageSetups.SelectedItem != null)
				listBoxPageSetups.Items.Remove(listBoxPageSetups.SelectedItem);
		}

		private void OnSetDefault(object sender, EventArgs e)
		{
			if (listBoxPageSetups.SelectedItem != null)
				m_sDefault = (string)listBoxPageSetups.SelectedItem;
			ShowDefault();
		}

		private void OnOk(object sender, EventArgs e)
		{
			ArrayList names = new ArrayList(listBoxPageSetups.Items);
			// A name deleted and then added again in one session is in both lists, so its file is
			// neither deleted nor rewritten and keeps its old values.
			foreach (string name in m_aOriginalNames)
			{
				if (!names.Contains(name))
					m_oPageSetup.DeleteGlobal(name);
			}
			foreach (string name in names)
			{
				// Each new name gets a file holding the page setup's current values, whatever the
				// name.
				if (Array.IndexOf(m_aOriginalNames, name) < 0)
					m_oPageSetup.AddGlobal(name);
			}
			// A default whose name was deleted becomes "", which means none.
			m_oPageSetup.DefaultPageSetup = names.Contains(m_sDefault) ? m_sDefault : "";
		}
	}
}
