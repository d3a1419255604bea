/*
 * Drives the Excel page setup tab inside a real SettingsDialog and checks four things: how stored
 * page setups load into its controls, how the selection list switches between the default, custom
 * and shared entries, and how OK, Cancel and the management form write changes back. Saved stores
 * a setup under this class's own APP name before Open builds the dialog, so each test saves first
 * and opens second. Open replaces m_oPageSetup with a fresh SpreadsheetPageSetup, which the
 * assertions then read directly. The constructor and Dispose delete the per-user and machine-wide
 * folders, so each test starts without setups left by another.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mirilix.Examples;
using Mirilix.SDK;
using Mirilix.SDK.GUI;
using Mirilix.Tab;
using Xunit;

namespace Mirilix.Tests
{
	public class ExcelPageSetupTabTests : IDisposable
	{
		private const string APP = "Tests.Excel";
		/// <summary>
		/// Index 0 is the per-user folder and index 1 the machine-wide one; SetSharedReadOnly
		/// depends on the shared folder being at index 1.
		/// </summary>
		private static readonly string[] FOLDERS = {
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mirilix Software", "Pushbutton PDF", APP),
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mirilix Software", "Pushbutton PDF", APP) };
		private SettingsDialog m_oDialog;
		private APageSetup m_oPageSetup;

		public ExcelPageSetupTabTests()
		{
			// m_oDialog is still null here, so this call only deletes folders that an earlier run
			// left behind.
			Dispose();
		}

		public void Dispose()
		{
			if (m_oDialog != null)
				m_oDialog.Dispose();
			foreach (string folder in FOLDERS)
			{
				if (Directory.Exists(folder))
				{
					// The read-only mark set by SwitchingTheSelectionRefillsAndEnablesTheControls
					// has to be cleared before the recursive delete can remove PageSetups.
					SetSharedReadOnly(false);
					Directory.Delete(folder, true);
				}
			}
		}

		private static void SetSharedReadOnly(bool pReadOnly)
		{
			// Only the PageSetups subfolder of the shared folder is marked; if it does not exist
			// yet, nothing changes.
			DirectoryInfo shared = new DirectoryInfo(Path.Combine(FOLDERS[1], "PageSetups"));
			if (shared.Exists)
				shared.Attributes = pReadOnly ? FileAttributes.ReadOnly | FileAttributes.Directory : FileAttributes.Directory;
		}

		/// <summary> The page setup as the document reads it, with pChange saved as pType. </summary>
		private APageSetup Saved(int pType, string pName, Action<APageSetup> pChange)
		{
			SpreadsheetPageSetup pageSetup = new SpreadsheetPageSetup(APP);
			DialogDoc doc = new DialogDoc("Book1.xls", pageSetup);
			pageSetup.Set("UsePageSetup", pType);
			pageSetup.Set("GlobalPageSetupSelected", pName);
			pChange(pageSetup);
			// Only type 2 registers the name as a shared setup; in these tests type 1 ends up as
			// list entry 1 and type 2 as an entry after it.
			if (pType == 2)
				pageSetup.AddGlobal(pName);
			pageSetup.Update(doc, pName);
			return pageSetup;
		}

		private SettingsDialog Open()
		{
			if (m_oDialog != null)
				m_oDialog.Dispose();
			// Each Open gets a new page setup object, so values can only carry over between two
			// Opens through what was stored.
			m_oPageSetup = new SpreadsheetPageSetup(APP);
			m_oDialog = SettingsDialog.CreateFor(new ExcelPageSetupTab(), new ConversionSettings(APP), new DialogDoc("Book1.xls", m_oPageSetup));
			m_oDialog.Show();
			return m_oDialog;
		}

		private T Find<T>(string pName) where T : Control
		{
			return Ui.Find<T>(m_oDialog, pName);
		}

		private ComboBox Selection
		{
			get { return Find<ComboBox>("comboBoxPageSetup"); }
		}

		[Fact]
		public void LoadShowsTheSavedSetup()
		{
			Saved(1, "Custom", ps =>
			{
				ps.Set("PaperMarginTop", 72.0);
				ps.Set("DrawingColor", "1");
				ps.Set("DraftQuality", "1");
				ps.Set("PrintComments", 16);
				ps.Set("PrintCellErrors", 3);
				ps.Set("PrintGridlines", "1");
				ps.Set("UseZoom", "0");
				ps.Set("FitToPagesWide", 2);
				ps.Set("PlotSizeType", 1);
				ps.Set("MediaName", "A4");
				ps.Set("PageOrientation", 2);
			});
			Open();
			// Entry 0 is the default setup named after APP, entry 1 is the custom one, and shared
			// setups follow.
			Assert.Equal(new[] { "Tests.Excel Default", "Custom" }, Selection.Items.Cast<object>().Select(item => item.ToString()));
			Assert.Equal(1, Selection.SelectedIndex);
			// Margins are stored in points and shown in inches: 72.0 / 72 = 1.
			Assert.Equal(1m, Find<NumericUpDown>("numericUpDownTop").Value);
			// No header margin was set, so the box shows its default value.
			Assert.Equal(0.3m, Find<NumericUpDown>("numericUpDownHeader").Value);
			Assert.True(Find<RadioButton>("radioButtonBlackAndWhite").Checked && Find<CheckBox>("checkBoxDraftQuality").Checked && Find<CheckBox>("checkBoxGridlines").Checked);
			Assert.Equal(2, Find<ComboBox>("comboBoxComments").SelectedIndex);
			Assert.Equal(3, Find<ComboBox>("comboBoxCellErrorsAs").SelectedIndex);
			Assert.True(Find<RadioButton>("radioButtonFitTo").Checked);
			Assert.Equal(2m, Find<NumericUpDown>("numericUpDownFitToPagesWide").Value);
			// Papers not marked for display are left out of the list.
			Assert.Equal(5, Find<ComboBox>("comboBoxPaperSize").Items.Count);
			Assert.Equal("A4", Find<ComboBox>("comboBoxPaperSize").Text);
			Assert.True(Find<RadioButton>("radioButtonLandscape").Checked);
		}

		[Fact]
		public void SwitchingTheSelectionRefillsAndEnablesTheControls()
		{
			// Saving type 0 last makes the default entry the current selection, while Site A stays
			// stored as a shared setup.
			Saved(2, "Site A", ps => ps.Set("PaperMarginTop", 144.0));
			Saved(0, null, ps => { });
			Open();
			GroupBox margins = Find<GroupBox>("groupBoxPaperMargins");
			// With the default entry selected, the margins cannot be edited.
			Assert.False(margins.Enabled);
			Assert.True(Selection.Enabled);
			Selection.SelectedIndex = 1;
			Assert.True(margins.Enabled);
			// Entry 1, the custom setup, was never saved, so it shows the standard 0.75 inch.
			Assert.Equal(0.75m, Find<NumericUpDown>("numericUpDownTop").Value);
			Selection.SelectedIndex = 2;
			Assert.True(margins.Enabled);
			// Site A's 144 points / 72 = 2 inches.
			Assert.Equal(2m, Find<NumericUpDown>("numericUpDownTop").Value);

			// Shared setups that the user cannot write are read-only, and cannot be managed.
			SetSharedReadOnly(true);
			Open();
			Selection.SelectedIndex = 2;
			Assert.False(Find<GroupBox>("groupBoxPaperMargins").Enabled || Find<Button>("buttonManage").Enabled);
			Assert.True(Selection.Enabled);
		}

		[Fact]
		public void ASharedSetupPastTheFirstKeepsItsValuesWithStandardMargins()
		{
			Saved(2, "Alpha", ps => { });
			Saved(2, "Wide", ps =>
			{
				ps.Set("UseStandardMargins", 1);
				ps.Set("Zoom", 150);
			});
			Open();
			// Entry 3 is Wide, after Default, Custom and Alpha; it was saved last, so it is the
			// one selected.
			Assert.Equal(3, Selection.SelectedIndex);
			Assert.Equal(150m, Find<NumericUpDown>("numericUpDownAdjustTo").Value);
			// Using standard margins does not reset the zoom that was saved with the setup.
			Assert.Equal(150, m_oPageSetup.GetInt("Zoom"));
		}

		[Fact]
		public void StandardMarginsFillsTheDefaultMarginsAndLocksThem()
		{
			Saved(1, "Custom", ps => ps.Set("PaperMarginTop", 144.0));
			Open();
			Find<CheckBox>("checkBoxUseStandardMargins").Checked = true;
			NumericUpDown top = Find<NumericUpDown>("numericUpDownTop");
			Assert.Equal(0.75m, top.Value);
			Assert.False(top.Enabled);
			Assert.Equal(2.0, m_oPageSetup.GetDouble("PaperMarginTop") / 72);
		}

		[Fact]
		public void PaperSizeDefaultClearsTheSizeAndAPaperShowsIt()
		{
			Saved(1, "Custom", ps => { });
			Open();
			ComboBox paper = Find<ComboBox>("comboBoxPaperSize");
			paper.Text = "Legal";
			// Choosing a paper by name fills in its size; Legal is 14 inches high.
			Assert.Equal("14", Find<TextBox>("textBoxHeight").Text);
			Assert.True(Find<RadioButton>("radioButtonPortrait").Enabled);
			// Entry 0 of the paper list means no particular paper, so the size is cleared and the
			// size and orientation controls turn off.
			paper.SelectedIndex = 0;
			Assert.Equal("", Find<TextBox>("textBoxWidth").Text);
			Assert.False(Find<RadioButton>("radioButtonPortrait").Enabled || Find<TextBox>("textBoxWidth").Enabled);
		}

		[Fact]
		public void OkOnCustomSavesItForTheNextTab()
		{
			Open();
			Selection.SelectedIndex = 1;
			Find<NumericUpDown>("numericUpDownTop").Value = 1.5m;
			Find<ComboBox>("comboBoxPaperSize").Text = "Legal";
			// OK stores the custom entry, so the next Open, which starts from a new page setup,
			// finds it again.
			m_oDialog.AcceptButton.PerformClick();

			Open();
			Assert.Equal(1, Selection.SelectedIndex);
			Assert.Equal(1.5m, Find<NumericUpDown>("numericUpDownTop").Value);
			Assert.Equal("Legal", Find<ComboBox>("comboBoxPaperSize").Text);
		}

		[Fact]
		public void OkOnASharedSetupSavesItAndReselectsIt()
		{
			Saved(2, "Site A", ps => { });
			Saved(0, null, ps => { });
			Open();
			Selection.SelectedIndex = 2;
			Find<NumericUpDown>("numericUpDownLeft").Value = 2m;
			m_oDialog.AcceptButton.PerformClick();

			Open();
			// After OK the shared setup is still the one selected, and the left margin change was
			// stored with it.
			Assert.Equal("Site A", Selection.Text);
			Assert.Equal(2m, Find<NumericUpDown>("numericUpDownLeft").Value);
		}

		[Fact]
		public void CancelRestoresTheSavedPageSetup()
		{
			Saved(1, "Custom", ps => ps.Set("PaperMarginTop", 144.0));
			Open();
			Selection.SelectedIndex = 0;
			// Selecting the default entry writes its margin into the page setup at once: 54 points
			// = 0.75 inch.
			Assert.Equal(54.0, m_oPageSetup.GetDouble("PaperMarginTop"));
			m_oDialog.CancelButton.PerformClick();
			// Cancel puts back the stored 144 points.
			Assert.Equal(144.0, m_oPageSetup.GetDouble("PaperMarginTop"));
		}

		[Fact]
		public void ManageAddsAndDeletesSharedSetupsAndReselects()
		{
			Saved(2, "Site B", ps => { });
			Saved(2, "Site A", ps => { });
			m_oPageSetup = new SpreadsheetPageSetup(APP);
			m_oPageSetup.DefaultPageSetup = "Site B";
			Open();
			// Site A was saved last, so it is the selected setup, not Site B.
			Assert.Equal("Site A", Selection.Text);

			// The management form is modal, so the Click below blocks. The handler has to be
			// queued first, and it runs from a timer while the form is shown.
			Ui.WhenShown<PageSetupManagementForm>(form =>
			{
				Ui.Find<TextBox>(form, "textBoxName").Text = "Site C";
				Ui.Click(form, "buttonAdd");
				Ui.Find<ListBox>(form, "listBoxPageSetups").SelectedItem = "Site A";
				Ui.Click(form, "buttonDelete");
				Ui.Click(form, "buttonOK");
			});
			Ui.Click(m_oDialog, "buttonManage");

			// Skip(2) passes over the default and custom entries. Site A is gone and Site C has
			// been added.
			Assert.Equal(new[] { "Site B", "Site C" }, Selection.Items.Cast<object>().Skip(2).Select(item => item.ToString()));
			// The deleted setup was in use: the default shared setup takes its place.
			Assert.Equal("Site B", Selection.Text);

			Ui.WhenShown<PageSetupManagementForm>(form => Ui.Click(form, "buttonCancel"));
			Ui.Click(m_oDialog, "buttonManage");
			// Cancel in the management form changes neither the list nor the selection.
			Assert.Equal(4, Selection.Items.Count);
			Assert.Equal("Site B", Selection.Text);
		}
	}
}
