/*
 * Drives the Word conversion settings tab inside a SettingsDialog. It checks that values stored
 * through ConversionSettings show in the tab's controls, that OK stores the control values, and
 * that Cancel brings back the last stored values. It also checks that the Advanced and Folder
 * options dialogs exchange values with the tab. Settings live under a registry key named after
 * APP, and both the constructor and Dispose delete it, so each test starts with nothing stored.
 * Most tests store through one ConversionSettings object and open the dialog on a new one, so the
 * tab reads what was stored rather than what is held in memory.
 */
using System;
using System.Windows.Forms;
using Mirilix.Examples;
using Mirilix.SDK;
using Mirilix.SDK.GUI;
using Mirilix.Tab;
using Xunit;

namespace Mirilix.Tests
{
	public class WordConversionSettingsTabTests : IDisposable
	{
		private const string APP = "Tests.Word";
		private SettingsDialog m_oDialog;

		public WordConversionSettingsTabTests()
		{
			// Deletes settings that an earlier or aborted run left under this APP name.
			Ui.ClearSettings(APP);
		}

		public void Dispose()
		{
			if (m_oDialog != null)
				m_oDialog.Dispose();
			Ui.ClearSettings(APP);
		}

		private SettingsDialog Open(ConversionSettings pSettings)
		{
			if (m_oDialog != null)
				m_oDialog.Dispose();
			// The Word tab takes no page setup, so the document gets null.
			m_oDialog = SettingsDialog.CreateFor(new WordConversionSettingsTab(), pSettings, new DialogDoc("Document1.doc", null));
			m_oDialog.Show();
			return m_oDialog;
		}

		private bool Checked(string pName)
		{
			// Find searches nested containers too. It throws if no control has this name, and the
			// cast below throws for anything other than a radio button or a check box.
			Control control = m_oDialog.Controls.Find(pName, true)[0];
			return control is RadioButton ? ((RadioButton)control).Checked : ((CheckBox)control).Checked;
		}

		[Fact]
		public void LoadShowsTheSavedSettings()
		{
			ConversionSettings settings = new ConversionSettings(APP);
			foreach (string key in new[] { "TransferHyperlinks", "OpenInViewer", "PromptForFileName", "DeleteTargetPs", "LineQuality", "LineMergeOn", "UseAbsolutePages", "TransferBookmarks" })
				settings.SetString(key, true);
			settings.SetString("BookmarksType", "Headings");
			settings.SetString("BookmarksHeading", 2);
			settings.SetString("WhatToPlot", 2);
			settings.SetString("PlotPages", "2-4");
			settings.SetString("PrintMarkup", 1);
			settings.SetString("ImageResDPI", "300");
			// Update stores the values so that the new ConversionSettings opened below can read
			// them.
			settings.Update();

			SettingsDialog dialog = Open(new ConversionSettings(APP));
			Assert.True(Checked("checkBoxHyperlinks") && Checked("checkBoxViewResultsInPDFReader") && Checked("checkBoxPromptForFileName")
				&& Checked("checkBoxDeleteTemporaryPostscriptFiles") && Checked("radioButtonDraft") && Checked("checkBoxLineMerge") && Checked("checkBoxAbsolutePages"));
			// LineQuality true selects draft, so print is off; TransferFileProperties was never
			// set, so its box stays clear.
			Assert.False(Checked("checkBoxFileProperties") || Checked("radioButtonPrint"));
			// WhatToPlot 2 selects the page-range option, which uses the PlotPages text below.
			Assert.True(Checked("radioButtonBookmarksHeadings") && Checked("radioButtonPlotPages"));
			Assert.Equal(2, Ui.Find<ComboBox>(dialog, "comboBoxBookmarksHeadings").SelectedIndex);
			Assert.Equal("2-4", Ui.Find<TextBox>(dialog, "textBoxPlotPages").Text);
			Assert.Equal(1, Ui.Find<ComboBox>(dialog, "comboBoxShowRevisions").SelectedIndex);
			Assert.Equal("300", Ui.Find<ComboBox>(dialog, "comboBoxRasterImageQuality").Text);

			// A resolution that is not in the list shows the last entry, the default one.
			settings.SetString("ImageResDPI", "333");
			settings.Update();
			// 333 is not one of the listed resolutions, so the list falls back to its last entry.
			Assert.Equal("[Default]", Ui.Find<ComboBox>(Open(new ConversionSettings(APP)), "comboBoxRasterImageQuality").Text);
		}

		[Fact]
		public void OkSavesAndAReloadedTabShowsIt()
		{
			SettingsDialog dialog = Open(new ConversionSettings(APP));
			Ui.Find<CheckBox>(dialog, "checkBoxHyperlinks").Checked = true;
			Ui.Find<RadioButton>(dialog, "radioButtonPlotAll").Checked = true;
			Ui.Find<ComboBox>(dialog, "comboBoxRasterImageQuality").Text = "600";
			dialog.AcceptButton.PerformClick();

			ConversionSettings reloaded = new ConversionSettings(APP);
			// OK stores at once: a new ConversionSettings already reads 600.
			Assert.Equal("600", reloaded.GetString("ImageResDPI"));
			Open(reloaded);
			Assert.True(Checked("checkBoxHyperlinks") && Checked("radioButtonPlotAll"));
		}

		[Fact]
		public void CancelDropsTheChangesSinceTheLastSave()
		{
			ConversionSettings settings = new ConversionSettings(APP);
			settings.SetString("LineQuality", true);
			settings.Update();
			SettingsDialog dialog = Open(settings);
			// This change is made in memory only after the dialog opened; Cancel has to bring back
			// the stored true.
			settings.SetString("LineQuality", false);
			dialog.CancelButton.PerformClick();
			Assert.True(settings.GetBool("LineQuality"));
		}

		[Fact]
		public void AdvancedDialogEditsTheQualityAndTheTabShowsIt()
		{
			ConversionSettings settings = new ConversionSettings(APP);
			SettingsDialog dialog = Open(settings);
			Ui.Find<RadioButton>(dialog, "radioButtonDraft").Checked = true;
			Ui.Find<ComboBox>(dialog, "comboBoxRasterImageQuality").Text = "150";
			bool pushed = false;
			// The Advanced form is modal, so its handler is queued before the click. pushed
			// records whether the tab gave its unsaved draft and resolution choices to the form.
			Ui.WhenShown<AdvancedSettingsForm>(form =>
			{
				pushed = Ui.Find<CheckBox>(form, "checkBoxDraft").Checked && Ui.Find<ComboBox>(form, "comboBoxImageRes").Text == "150";
				Ui.Find<CheckBox>(form, "checkBoxDraft").Checked = false;
				Ui.Find<ComboBox>(form, "comboBoxImageRes").Text = "[Default]";
				Ui.Find<CheckBox>(form, "checkBoxLineMerge").Checked = true;
				Ui.Click(form, "buttonOK");
			});
			Ui.Click(dialog, "buttonAdvanced");

			Assert.True(pushed);
			// Choosing [Default] in the Advanced form is stored as -1.
			Assert.Equal("-1", settings.GetString("ImageResDPI"));
			// Clearing draft in the form selects print on the tab, and line merge comes back
			// checked.
			Assert.True(Checked("radioButtonPrint") && Checked("checkBoxLineMerge"));
			Assert.Equal("[Default]", Ui.Find<ComboBox>(dialog, "comboBoxRasterImageQuality").Text);
		}

		[Fact]
		public void FolderOptionsStoresTheChosenFolder()
		{
			ConversionSettings settings = new ConversionSettings(APP);
			SettingsDialog dialog = Open(settings);
			Ui.WhenShown<FolderOptionsForm>(form =>
			{
				// The second folder option is stored as 2 in UseLastFolder, together with the
				// typed projects folder.
				Ui.Find<RadioButton>(form, "radioButtonOption2").Checked = true;
				Ui.Find<TextBox>(form, "textBoxProjectsFolder").Text = "/tmp/projects";
				Ui.Click(form, "buttonOK");
			});
			Ui.Click(dialog, "buttonFolderOptions");
			Assert.Equal("2", settings.GetString("UseLastFolder"));
			Assert.Equal("/tmp/projects", settings.GetString("ProjectsFolder"));
		}

		[Fact]
		public void BookmarkAndPageRangeChoicesEnableTheirOptions()
		{
			SettingsDialog dialog = Open(new ConversionSettings(APP));
			CheckBox bookmarks = Ui.Find<CheckBox>(dialog, "checkBoxBookmarks");
			RadioButton headings = Ui.Find<RadioButton>(dialog, "radioButtonBookmarksHeadings");
			ComboBox headingList = Ui.Find<ComboBox>(dialog, "comboBoxBookmarksHeadings");
			// Loaded with bookmarks off, no bookmark option can be chosen.
			Assert.False(headings.Enabled || Ui.Find<RadioButton>(dialog, "radioButtonBookmarksToc").Enabled || headingList.Enabled);
			bookmarks.Checked = true;
			headings.Checked = true;
			// The heading level list is only active while bookmarks are on and headings are
			// chosen.
			Assert.True(headingList.Enabled);
			bookmarks.Checked = false;
			Assert.False(headings.Enabled || Ui.Find<RadioButton>(dialog, "radioButtonBookmarksToc").Enabled || headingList.Enabled);
			bookmarks.Checked = true;
			Ui.Find<RadioButton>(dialog, "radioButtonBookmarksToc").Checked = true;
			Assert.False(headingList.Enabled);

			// Loaded with bookmarks on and the table of contents chosen, the heading levels are off.
			ConversionSettings settings = new ConversionSettings(APP);
			settings.SetString("TransferBookmarks", true);
			settings.SetString("BookmarksType", "Contents");
			settings.Update();
			dialog = Open(new ConversionSettings(APP));
			Assert.True(Ui.Find<RadioButton>(dialog, "radioButtonBookmarksToc").Enabled);
			// The table of contents is loaded as the bookmark type, so the heading levels stay off
			// even though bookmarks are on.
			Assert.False(Ui.Find<ComboBox>(dialog, "comboBoxBookmarksHeadings").Enabled);

			Ui.Find<RadioButton>(dialog, "radioButtonPlotPages").Checked = true;
			// The page range and absolute pages options turn on only while the page range choice
			// is selected, and turn off again for all pages.
			Assert.True(Ui.Find<TextBox>(dialog, "textBoxPlotPages").Enabled && Ui.Find<CheckBox>(dialog, "checkBoxAbsolutePages").Enabled);
			Ui.Find<RadioButton>(dialog, "radioButtonPlotAll").Checked = true;
			Assert.False(Ui.Find<TextBox>(dialog, "textBoxPlotPages").Enabled || Ui.Find<CheckBox>(dialog, "checkBoxAbsolutePages").Enabled);
		}
	}
}
