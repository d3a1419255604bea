/*
 * Moves conversion options between the plugin's shared GlobalConversionSettings store and the
 * controls on this tab. LoadSettings reads each key into a control, and SaveSettings writes the
 * controls back under the same keys. OnOk saves and then calls Update on the store, while OnCancel
 * leaves the controls alone and calls Restore. Event handlers enable or disable dependent
 * controls. The Advanced button writes the quality choices into the store before opening a dialog
 * on that same store, then reads them back if the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using Mirilix.SDK;
using Mirilix.SDK.Office;
using Mirilix.SDK.GUI;

using Mirilix.Utilities.Brand;

using Microsoft.Win32;

namespace Mirilix.Tab {
	/// <summary>
	/// m_oPlugin, HelpContextID and the overridden OnOk, OnCancel and LoadSettings are not declared
	/// here, so they come from ATabin.
	/// </summary>
	public class WordConversionSettingsTab : ATabin {

    	#region Public Constants

		/// <summary>
		/// These are key names in GlobalConversionSettings. Renaming a value changes which stored
		/// setting this tab reads and writes.
		/// </summary>
		public const string TRANSFER_HYPERLINKS = "TransferHyperlinks";
		public const string TRANSFER_FILE_PROPERTIES = "TransferFileProperties";
		public const string TRANSFER_BOOKMARKS = "TransferBookmarks";
		public const string BOOKMARKS_TYPE = "BookmarksType";
		public const string BOOKMARKS_HEADING = "BookmarksHeading";
		/// <summary>
		/// These two are values stored under BOOKMARKS_TYPE, not keys.
		/// </summary>
		public const string TABLE_OF_CONTENTS = "Contents";
		public const string HEADINGS = "Headings";
		public const string WHAT_TO_PLOT = "WhatToPlot";
		public const string PRINT_MARKUP = "PrintMarkup";
		public const string OPEN_IN_VIEWER = "OpenInViewer";
		public const string PROMPT_FILENAME = "PromptForFileName";
		public const string DELETE_PS = "DeleteTargetPs";

		/// <summary>
		/// Passed to FolderOptionsForm as a key name rather than read here.
		/// </summary>
		public const string USE_LAST_FOLDER = "UseLastFolder";
		public const string LAST_FOLDER = "LastFolder";
		public const string PLOT_PAGES = "PlotPages";
		public const string USE_ABSOLUTE_PAGES = "UseAbsolutePages";

		#endregion


		
		#region Private Members

		private GroupBox groupBoxGeneral;
		private GroupBox groupBoxWhatToPlot;
		private GroupBox groupBoxTransfer;
		private GroupBox groupBoxPlotQuality;
		private CheckBox checkBoxHyperlinks;
		private CheckBox checkBoxFileProperties;
		private RadioButton radioButtonPlotAll;
		private RadioButton radioButtonPlotCurrent;
		private RadioButton radioButtonPlotPages;
		private RadioButton radioButtonPlotSelection;
		private TextBox textBoxPlotPages;
		private Label labelLine;
		private Label labelImage;
		private Label labeldpi;
		private Button buttonAdvanced;
		private CheckBox checkBoxLineMerge;
		private CheckBox checkBoxViewResultsInPDFReader;
		private RadioButton radioButtonDraft;
		private RadioButton radioButtonPrint;
		private CheckBox checkBoxPromptForFileName;
		private CheckBox checkBoxDeleteTemporaryPostscriptFiles;
		private ComboBox comboBoxRasterImageQuality;
		private Panel panelGraphic;
		private PictureBox pictureBoxGraphic;
		private CheckBox checkBoxBookmarks;
		private RadioButton radioButtonBookmarksToc;
		private RadioButton radioButtonBookmarksHeadings;
		private ComboBox comboBoxBookmarksHeadings;
		private Button buttonFolderOptions;

		private CheckBox checkBoxAbsolutePages;
		private ComboBox comboBoxShowRevisions;
		private Label labelShowMarkup;

		/// <summary>
		/// InitializeComponent never assigns this container, so Dispose only releases it if other
		/// code sets it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		public WordConversionSettingsTab() {
			
			// Must run first because it creates pictureBoxGraphic, which the next lines use.
			InitializeComponent();
			
			this.HelpContextID = 20;
            pictureBoxGraphic.Image = BrandManager.LogoLong;
		
		}


		/// Clean up any resources being used.
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//** Windows Control Designer generated code **//

		#region Designer generated code

		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mirilix.Tab.WordConversionSettingsTab));
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.buttonFolderOptions = new System.Windows.Forms.Button();
            this.checkBoxDeleteTemporaryPostscriptFiles = new System.Windows.Forms.CheckBox();
            this.checkBoxViewResultsInPDFReader = new System.Windows.Forms.CheckBox();
            this.checkBoxPromptForFileName = new System.Windows.Forms.CheckBox();
            this.groupBoxWhatToPlot = new System.Windows.Forms.GroupBox();
            this.checkBoxAbsolutePages = new System.Windows.Forms.CheckBox();
            this.textBoxPlotPages = new System.Windows.Forms.TextBox();
            this.radioButtonPlotSelection = new System.Windows.Forms.RadioButton();
            this.radioButtonPlotPages = new System.Windows.Forms.RadioButton();
            this.radioButtonPlotCurrent = new System.Windows.Forms.RadioButton();
            this.radioButtonPlotAll = new System.Windows.Forms.RadioButton();
            this.groupBoxTransfer = new System.Windows.Forms.GroupBox();
            this.comboBoxBookmarksHeadings = new System.Windows.Forms.ComboBox();
            this.radioButtonBookmarksHeadings = new System.Windows.Forms.RadioButton();
            this.radioButtonBookmarksToc = new System.Windows.Forms.RadioButton();
            this.checkBoxBookmarks = new System.Windows.Forms.CheckBox();
            this.checkBoxFileProperties = new System.Windows.Forms.CheckBox();
            this.checkBoxHyperlinks = new System.Windows.Forms.CheckBox();
            this.groupBoxPlotQuality = new System.Windows.Forms.GroupBox();
            this.checkBoxLineMerge = new System.Windows.Forms.CheckBox();
            this.buttonAdvanced = new System.Windows.Forms.Button();
            this.comboBoxRasterImageQuality = new System.Windows.Forms.ComboBox();
            this.radioButtonDraft = new System.Windows.Forms.RadioButton();
            this.radioButtonPrint = new System.Windows.Forms.RadioButton();
            this.labeldpi = new System.Windows.Forms.Label();
            this.labelImage = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.panelGraphic = new System.Windows.Forms.Panel();
            this.pictureBoxGraphic = new System.Windows.Forms.PictureBox();
            this.comboBoxShowRevisions = new System.Windows.Forms.ComboBox();
            this.labelShowMarkup = new System.Windows.Forms.Label();
            this.groupBoxGeneral.SuspendLayout();
            this.groupBoxWhatToPlot.SuspendLayout();
            this.groupBoxTransfer.SuspendLayout();
            this.groupBoxPlotQuality.SuspendLayout();
            this.panelGraphic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGraphic)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.buttonFolderOptions);
            this.groupBoxGeneral.Controls.Add(this.checkBoxDeleteTemporaryPostscriptFiles);
            this.groupBoxGeneral.Controls.Add(this.checkBoxViewResultsInPDFReader);
            this.groupBoxGeneral.Controls.Add(this.checkBoxPromptForFileName);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // buttonFolderOptions
            // 
            resources.ApplyResources(this.buttonFolderOptions, "buttonFolderOptions");
            this.buttonFolderOptions.Name = "buttonFolderOptions";
            this.buttonFolderOptions.UseVisualStyleBackColor = true;
            this.buttonFolderOptions.Click += new System.EventHandler(this.buttonFolderOptions_Click);
            // 
            // checkBoxDeleteTemporaryPostscriptFiles
            // 
            resources.ApplyResources(this.checkBoxDeleteTemporaryPostscriptFiles, "checkBoxDeleteTemporaryPostscriptFiles");
            this.checkBoxDeleteTemporaryPostscriptFiles.Name = "checkBoxDeleteTemporaryPostscriptFiles";
            // 
            // checkBoxViewResultsInPDFReader
            // 
            resources.ApplyResources(this.checkBoxViewResultsInPDFReader, "checkBoxViewResultsInPDFReader");
            this.checkBoxViewResultsInPDFReader.Name = "checkBoxViewResultsInPDFReader";
            // 
            // checkBoxPromptForFileName
            // 
            resources.ApplyResources(this.checkBoxPromptForFileName, "checkBoxPromptForFileName");
            this.checkBoxPromptForFileName.Name = "checkBoxPromptForFileName";
            // 
            // groupBoxWhatToPlot
            // 
            this.groupBoxWhatToPlot.Controls.Add(this.labelShowMarkup);
            this.groupBoxWhatToPlot.Controls.Add(this.comboBoxShowRevisions);
            this.groupBoxWhatToPlot.Controls.Add(this.checkBoxAbsolutePages);
            this.groupBoxWhatToPlot.Controls.Add(this.textBoxPlotPages);
            this.groupBoxWhatToPlot.Controls.Add(this.radioButtonPlotSelection);
            this.groupBoxWhatToPlot.Controls.Add(this.radioButtonPlotPages);
            this.groupBoxWhatToPlot.Controls.Add(this.radioButtonPlotCurrent);
            this.groupBoxWhatToPlot.Controls.Add(this.radioButtonPlotAll);
            resources.ApplyResources(this.groupBoxWhatToPlot, "groupBoxWhatToPlot");
            this.groupBoxWhatToPlot.Name = "groupBoxWhatToPlot";
            this.groupBoxWhatToPlot.TabStop = false;
            // 
            // checkBoxAbsolutePages
            // 
            resources.ApplyResources(this.checkBoxAbsolutePages, "checkBoxAbsolutePages");
            this.checkBoxAbsolutePages.Name = "checkBoxAbsolutePages";
            this.checkBoxAbsolutePages.UseVisualStyleBackColor = true;
            // 
            // textBoxPlotPages
            // 
            resources.ApplyResources(this.textBoxPlotPages, "textBoxPlotPages");
            this.textBoxPlotPages.Name = "textBoxPlotPages";
            // 
            // radioButtonPlotSelection
            // 
            resources.ApplyResources(this.radioButtonPlotSelection, "radioButtonPlotSelection");
            this.radioButtonPlotSelection.Name = "radioButtonPlotSelection";
            this.radioButtonPlotSelection.CheckedChanged += new System.EventHandler(this.radioButtonPlotSelection_CheckedChanged);
            // 
            // radioButtonPlotPages
            // 
            resources.ApplyResources(this.radioButtonPlotPages, "radioButtonPlotPages");
            this.radioButtonPlotPages.Name = "radioButtonPlotPages";
            this.radioButtonPlotPages.CheckedChanged += new System.EventHandler(this.radioButtonPlotPages_CheckedChanged);
            // 
            // radioButtonPlotCurrent
            // 
            resources.ApplyResources(this.radioButtonPlotCurrent, "radioButtonPlotCurrent");
            this.radioButtonPlotCurrent.Name = "radioButtonPlotCurrent";
            this.radioButtonPlotCurrent.CheckedChanged += new System.EventHandler(this.radioButtonPlotSelection_CheckedChanged);
            // 
            // radioButtonPlotAll
            // 
            resources.ApplyResources(this.radioButtonPlotAll, "radioButtonPlotAll");
            this.radioButtonPlotAll.Name = "radioButtonPlotAll";
            this.radioButtonPlotAll.CheckedChanged += new System.EventHandler(this.radioButtonPlotSelection_CheckedChanged);
            // 
            // groupBoxTransfer
            // 
            this.groupBoxTransfer.Controls.Add(this.comboBoxBookmarksHeadings);
            this.groupBoxTransfer.Controls.Add(this.radioButtonBookmarksHeadings);
            this.groupBoxTransfer.Controls.Add(this.radioButtonBookmarksToc);
            this.groupBoxTransfer.Controls.Add(this.checkBoxBookmarks);
            this.groupBoxTransfer.Controls.Add(this.checkBoxFileProperties);
            this.groupBoxTransfer.Controls.Add(this.checkBoxHyperlinks);
            resources.ApplyResources(this.groupBoxTransfer, "groupBoxTransfer");
            this.groupBoxTransfer.Name = "groupBoxTransfer";
            this.groupBoxTransfer.TabStop = false;
            // 
            // comboBoxBookmarksHeadings
            // 
            this.comboBoxBookmarksHeadings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxBookmarksHeadings, "comboBoxBookmarksHeadings");
            this.comboBoxBookmarksHeadings.FormattingEnabled = true;
            this.comboBoxBookmarksHeadings.Items.AddRange(new object[] {
            resources.GetString("comboBoxBookmarksHeadings.Items"),
            resources.GetString("comboBoxBookmarksHeadings.Items1"),
            resources.GetString("comboBoxBookmarksHeadings.Items2"),
            resources.GetString("comboBoxBookmarksHeadings.Items3"),
            resources.GetString("comboBoxBookmarksHeadings.Items4"),
            resources.GetString("comboBoxBookmarksHeadings.Items5"),
            resources.GetString("comboBoxBookmarksHeadings.Items6"),
            resources.GetString("comboBoxBookmarksHeadings.Items7"),
            resources.GetString("comboBoxBookmarksHeadings.Items8")});
            this.comboBoxBookmarksHeadings.Name = "comboBoxBookmarksHeadings";
            // 
            // radioButtonBookmarksHeadings
            // 
            resources.ApplyResources(this.radioButtonBookmarksHeadings, "radioButtonBookmarksHeadings");
            this.radioButtonBookmarksHeadings.Name = "radioButtonBookmarksHeadings";
            this.radioButtonBookmarksHeadings.UseVisualStyleBackColor = true;
            this.radioButtonBookmarksHeadings.CheckedChanged += new System.EventHandler(this.radioButtonBookmarksHeadings_CheckedChanged);
            this.radioButtonBookmarksHeadings.EnabledChanged += new System.EventHandler(this.radioButtonBookmarksHeadings_EnabledChanged);
            // 
            // radioButtonBookmarksToc
            // 
            this.radioButtonBookmarksToc.Checked = true;
            resources.ApplyResources(this.radioButtonBookmarksToc, "radioButtonBookmarksToc");
            this.radioButtonBookmarksToc.Name = "radioButtonBookmarksToc";
            this.radioButtonBookmarksToc.TabStop = true;
            this.radioButtonBookmarksToc.UseVisualStyleBackColor = true;
            // 
            // checkBoxBookmarks
            // 
            resources.ApplyResources(this.checkBoxBookmarks, "checkBoxBookmarks");
            this.checkBoxBookmarks.Name = "checkBoxBookmarks";
            this.checkBoxBookmarks.CheckedChanged += new System.EventHandler(this.checkBoxBookmarks_CheckedChanged);
            // 
            // checkBoxFileProperties
            // 
            resources.ApplyResources(this.checkBoxFileProperties, "checkBoxFileProperties");
            this.checkBoxFileProperties.Name = "checkBoxFileProperties";
            // 
            // checkBoxHyperlinks
            // 
            resources.ApplyResources(this.checkBoxHyperlinks, "checkBoxHyperlinks");
            this.checkBoxHyperlinks.Name = "checkBoxHyperlinks";
            // 
            // groupBoxPlotQuality
            // 
            this.groupBoxPlotQuality.Controls.Add(this.checkBoxLineMerge);
            this.groupBoxPlotQuality.Controls.Add(this.buttonAdvanced);
            this.groupBoxPlotQuality.Controls.Add(this.comboBoxRasterImageQuality);
            this.groupBoxPlotQuality.Controls.Add(this.radioButtonDraft);
            this.groupBoxPlotQuality.Controls.Add(this.radioButtonPrint);
            this.groupBoxPlotQuality.Controls.Add(this.labeldpi);
            this.groupBoxPlotQuality.Controls.Add(this.labelImage);
            this.groupBoxPlotQuality.Controls.Add(this.labelLine);
            resources.ApplyResources(this.groupBoxPlotQuality, "groupBoxPlotQuality");
            this.groupBoxPlotQuality.Name = "groupBoxPlotQuality";
            this.groupBoxPlotQuality.TabStop = false;
            // 
            // checkBoxLineMerge
            // 
            resources.ApplyResources(this.checkBoxLineMerge, "checkBoxLineMerge");
            this.checkBoxLineMerge.Name = "checkBoxLineMerge";
            // 
            // buttonAdvanced
            // 
            resources.ApplyResources(this.buttonAdvanced, "buttonAdvanced");
            this.buttonAdvanced.Name = "buttonAdvanced";
            this.buttonAdvanced.Click += new System.EventHandler(this.buttonAdvanced_Click);
            // 
            // comboBoxRasterImageQuality
            // 
            this.comboBoxRasterImageQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRasterImageQuality.Items.AddRange(new object[] {
            resources.GetString("comboBoxRasterImageQuality.Items"),
            resources.GetString("comboBoxRasterImageQuality.Items1"),
            resources.GetString("comboBoxRasterImageQuality.Items2"),
            resources.GetString("comboBoxRasterImageQuality.Items3"),
            resources.GetString("comboBoxRasterImageQuality.Items4"),
            resources.GetString("comboBoxRasterImageQuality.Items5"),
            resources.GetString("comboBoxRasterImageQuality.Items6")});
            resources.ApplyResources(this.comboBoxRasterImageQuality, "comboBoxRasterImageQuality");
            this.comboBoxRasterImageQuality.Name = "comboBoxRasterImageQuality";
            // 
            // radioButtonDraft
            // 
            resources.ApplyResources(this.radioButtonDraft, "radioButtonDraft");
            this.radioButtonDraft.Name = "radioButtonDraft";
            // 
            // radioButtonPrint
            // 
            resources.ApplyResources(this.radioButtonPrint, "radioButtonPrint");
            this.radioButtonPrint.Name = "radioButtonPrint";
            // 
            // labeldpi
            // 
            resources.ApplyResources(this.labeldpi, "labeldpi");
            this.labeldpi.Name = "labeldpi";
            // 
            // labelImage
            // 
            resources.ApplyResources(this.labelImage, "labelImage");
            this.labelImage.Name = "labelImage";
            // 
            // labelLine
            // 
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.Name = "labelLine";
            // 
            // panelGraphic
            // 
            this.panelGraphic.BackColor = System.Drawing.Color.White;
            this.panelGraphic.Controls.Add(this.pictureBoxGraphic);
            this.panelGraphic.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.panelGraphic, "panelGraphic");
            this.panelGraphic.Name = "panelGraphic";
            this.panelGraphic.Click += new System.EventHandler(this.panelGraphic_Click);
            // 
            // pictureBoxGraphic
            // 
            resources.ApplyResources(this.pictureBoxGraphic, "pictureBoxGraphic");
            this.pictureBoxGraphic.Name = "pictureBoxGraphic";
            this.pictureBoxGraphic.TabStop = false;
            // 
            // comboBoxShowRevisions
            // 
            this.comboBoxShowRevisions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShowRevisions.Items.AddRange(new object[] {
            resources.GetString("comboBoxShowRevisions.Items"),
            resources.GetString("comboBoxShowRevisions.Items1"),
            resources.GetString("comboBoxShowRevisions.Items2")});
            resources.ApplyResources(this.comboBoxShowRevisions, "comboBoxShowRevisions");
            this.comboBoxShowRevisions.Name = "comboBoxShowRevisions";
            // 
            // labelShowMarkup
            // 
            resources.ApplyResources(this.labelShowMarkup, "labelShowMarkup");
            this.labelShowMarkup.Name = "labelShowMarkup";
            // 
            // WordConversionSettingsTab
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelGraphic);
            this.Controls.Add(this.groupBoxTransfer);
            this.Controls.Add(this.groupBoxGeneral);
            this.Controls.Add(this.groupBoxWhatToPlot);
            this.Controls.Add(this.groupBoxPlotQuality);
            this.Name = "WordConversionSettingsTab";
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxWhatToPlot.ResumeLayout(false);
            this.groupBoxWhatToPlot.PerformLayout();
            this.groupBoxTransfer.ResumeLayout(false);
            this.groupBoxPlotQuality.ResumeLayout(false);
            this.panelGraphic.ResumeLayout(false);
            this.panelGraphic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGraphic)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		//////////////////////////////////////////////////
		//
		//						EVENT-HANDLING CALLBACKS
		//
		//////////////////////////////////////////////////
		
		#region Public Event-handling Callbacks

		/// <summary>
		/// The OK button was pressed.
		/// Save the settings in the GlobalConversionSettings.
		/// </summary>
		public override void OnOk(object sender, EventArgs e) {
			
			// Saving comes before Update so that Update acts on the values just taken from the
			// controls.
			SaveSettings();
			m_oPlugin.GlobalConversionSettings.Update();
	
		}


		/// <summary>
		/// The cancel button was pressed.
		/// Restore the old settings from the Global Conversion Settings
		/// </summary>
		public override void OnCancel(object sender, EventArgs e) {
			// buttonAdvanced_Click writes quality values into the store before OK is pressed, and
			// this Restore call is the only step Cancel takes on the store.
			m_oPlugin.GlobalConversionSettings.Restore();
		}

		#endregion
		
		//////////////////////////////////////////////////
		//
		//						OVERRIDDEN METHODS
		//
		//////////////////////////////////////////////////

		#region Public Overridden Methods

		/// <summary>
		/// Loads settings from the GlobalConversionSettings and into the ATabin form.
		/// </summary>
		override public void LoadSettings() {
		
			PushbuttonPub.log.Log("Tab.WordConversionSettingsTab.LoadSettings()", "Loading...");
            
			// Load general settings
			checkBoxHyperlinks.Checked = m_oPlugin.GlobalConversionSettings.GetBool(TRANSFER_HYPERLINKS);
			checkBoxFileProperties.Checked = m_oPlugin.GlobalConversionSettings.GetBool(TRANSFER_FILE_PROPERTIES);
			checkBoxBookmarks.Checked = m_oPlugin.GlobalConversionSettings.GetBool(TRANSFER_BOOKMARKS);
			// Any other string, including null, selects the table-of-contents option.
			if (m_oPlugin.GlobalConversionSettings.GetString(BOOKMARKS_TYPE) == HEADINGS) {
				radioButtonBookmarksHeadings.Checked = true;
			} else {
				radioButtonBookmarksToc.Checked = true;
			}
			// The index must be -1 to 8, because the list has nine entries. Otherwise setting
			// SelectedIndex throws ArgumentOutOfRangeException.
			comboBoxBookmarksHeadings.SelectedIndex = m_oPlugin.GlobalConversionSettings.GetInt(BOOKMARKS_HEADING);



			checkBoxViewResultsInPDFReader.Checked = m_oPlugin.GlobalConversionSettings.GetBool(OPEN_IN_VIEWER);

			// Load What to Plot settings
			int nWhatToPlot = m_oPlugin.GlobalConversionSettings.GetInt(WHAT_TO_PLOT);

			// If the value matches no case, the radio buttons keep their state and PLOT_PAGES is
			// not loaded. Checking a radio button also fires the CheckedChanged handlers, which
			// set the enabled state of the page fields.
			switch (nWhatToPlot) {
				case (int)enupPtbConvWordSelected.ptbCurrentWordPage:
					radioButtonPlotCurrent.Checked = true;
					textBoxPlotPages.Text = m_oPlugin.GlobalConversionSettings.GetString(PLOT_PAGES);
					break;
				case (int)enupPtbConvWordSelected.ptbAllWordPages:
					radioButtonPlotAll.Checked = true;
	  				textBoxPlotPages.Text = m_oPlugin.GlobalConversionSettings.GetString(PLOT_PAGES);
					break;
				case (int)enupPtbConvWordSelected.ptbRangeWordPages:
					radioButtonPlotPages.Checked = true;
	  				textBoxPlotPages.Text = m_oPlugin.GlobalConversionSettings.GetString(PLOT_PAGES);
					break;
				case (int)enupPtbConvWordSelected.ptbAllWordPagesInSeparateFiles:
					radioButtonPlotSelection.Checked = true;
	  				textBoxPlotPages.Text = m_oPlugin.GlobalConversionSettings.GetString(PLOT_PAGES);
					break;
			}
            // This is an index into the three revision entries, so it must be -1 to 2.
            comboBoxShowRevisions.SelectedIndex = m_oPlugin.GlobalConversionSettings.GetInt(PRINT_MARKUP);
			checkBoxAbsolutePages.Checked = m_oPlugin.GlobalConversionSettings.GetBool(USE_ABSOLUTE_PAGES);

			// Load Plot Quality settings
			radioButtonDraft.Checked = m_oPlugin.GlobalConversionSettings.GetBool("LineQuality");
			// Both buttons come from the same bool, so exactly one of them ends up checked.
			radioButtonPrint.Checked = !m_oPlugin.GlobalConversionSettings.GetBool("LineQuality");
			checkBoxPromptForFileName.Checked = m_oPlugin.GlobalConversionSettings.GetBool(PROMPT_FILENAME);
			checkBoxDeleteTemporaryPostscriptFiles.Checked = m_oPlugin.GlobalConversionSettings.GetBool(DELETE_PS);
			checkBoxLineMerge.Checked = m_oPlugin.GlobalConversionSettings.GetBool("LineMergeOn");

			// The list is rebuilt from the store on each load, so repeated loads do not duplicate
			// entries.
			comboBoxRasterImageQuality.Items.Clear();
			comboBoxRasterImageQuality.Text ="";

			// The value is trimmed so it matches list items that are compared trimmed as well. If
			// it stays null, no item can match.
			String curDPI = m_oPlugin.GlobalConversionSettings.GetString("ImageResDPI");
			if(curDPI!=null){
				curDPI = curDPI.Trim();
			}

			// The store must hold an ArrayList of strings under this key. For example, a stored "
			// 300" matches an item "300 ", and the combo shows the item's untrimmed text. A later
			// match overrides an earlier one.
			ArrayList list = (ArrayList)m_oPlugin.GlobalConversionSettings.Get("ImageResolutionList");
			foreach(String str in list){
				comboBoxRasterImageQuality.Items.Add(str);
				if(str.Trim()==curDPI){
					comboBoxRasterImageQuality.Text=str;
				}
			}

			// With no match, the last entry is chosen, the same one buttonAdvanced_Click selects
			// when the store holds "-1".
			if((comboBoxRasterImageQuality.Text.Length==0) && (comboBoxRasterImageQuality.Items.Count>0)){
				comboBoxRasterImageQuality.SelectedIndex = comboBoxRasterImageQuality.Items.Count-1;
			}

		}

		#endregion
		
		//////////////////////////////////////////////////
		//
		//					PRIVATE METHODS
		//
		//////////////////////////////////////////////////
		
		#region Private Methods
		
		/// <summary> 
		/// Saves the state of the controls in the ATabin into the GlobalConversionSettings.
		/// </summary>
		public void SaveSettings() {

			PushbuttonPub.log.Log("Tab.WordConversionSettingsTab.SaveSettings()", "Saving...");
			
			// Save general settings
			m_oPlugin.GlobalConversionSettings.SetString(TRANSFER_HYPERLINKS, checkBoxHyperlinks.Checked);
			m_oPlugin.GlobalConversionSettings.SetString(TRANSFER_FILE_PROPERTIES, checkBoxFileProperties.Checked);
			
			m_oPlugin.GlobalConversionSettings.SetString(TRANSFER_BOOKMARKS, checkBoxBookmarks.Checked);
			// Mirrors LoadSettings: "Contents" when the table-of-contents button is checked,
			// otherwise "Headings".
			if (radioButtonBookmarksToc.Checked) {
				m_oPlugin.GlobalConversionSettings.SetString(BOOKMARKS_TYPE, TABLE_OF_CONTENTS);
			} else {
				m_oPlugin.GlobalConversionSettings.SetString(BOOKMARKS_TYPE, HEADINGS);
			}
			m_oPlugin.GlobalConversionSettings.SetString(BOOKMARKS_HEADING, comboBoxBookmarksHeadings.SelectedIndex);

			m_oPlugin.GlobalConversionSettings.SetString(OPEN_IN_VIEWER, checkBoxViewResultsInPDFReader.Checked);

			// Save What to Plot settings
			if (radioButtonPlotCurrent.Checked) {
				m_oPlugin.GlobalConversionSettings.SetString(WHAT_TO_PLOT, (int)enupPtbConvWordSelected.ptbCurrentWordPage);
			}
			else if (radioButtonPlotAll.Checked) {
				m_oPlugin.GlobalConversionSettings.SetString(WHAT_TO_PLOT, (int)enupPtbConvWordSelected.ptbAllWordPages);
			}
			else if (radioButtonPlotPages.Checked) {
				m_oPlugin.GlobalConversionSettings.SetString(WHAT_TO_PLOT, (int)enupPtbConvWordSelected.ptbRangeWordPages);
			}
			else if (radioButtonPlotSelection.Checked) {
				m_oPlugin.GlobalConversionSettings.SetString(WHAT_TO_PLOT, (int)enupPtbConvWordSelected.ptbAllWordPagesInSeparateFiles);
			}
            m_oPlugin.GlobalConversionSettings.SetString(PRINT_MARKUP, comboBoxShowRevisions.SelectedIndex);


			// The page text is saved in every mode, even while the text box is disabled.
			m_oPlugin.GlobalConversionSettings.SetString(PLOT_PAGES, textBoxPlotPages.Text);
			m_oPlugin.GlobalConversionSettings.SetString(USE_ABSOLUTE_PAGES, checkBoxAbsolutePages.Checked);
			
			// Save Plot Quality settings
			m_oPlugin.GlobalConversionSettings.SetString("LineQuality", radioButtonDraft.Checked);
			m_oPlugin.GlobalConversionSettings.SetString(PROMPT_FILENAME, checkBoxPromptForFileName.Checked);
			m_oPlugin.GlobalConversionSettings.SetString(DELETE_PS, checkBoxDeleteTemporaryPostscriptFiles.Checked);

			// The "[Default]" entry is stored as "-1". Any other text is stored as it stands, for
			// example "300".
			if(comboBoxRasterImageQuality.Text == "[Default]"){
				m_oPlugin.GlobalConversionSettings.SetString("ImageResDPI", "-1");
			} else {
				m_oPlugin.GlobalConversionSettings.SetString("ImageResDPI", comboBoxRasterImageQuality.Text);
			}
			m_oPlugin.GlobalConversionSettings.SetString("LineMergeOn", checkBoxLineMerge.Checked);

		}



		/// <summary>
		/// Opens the subkey under HKEY_CURRENT_USER read-only. A missing value gives defaultValue,
		/// but a missing subkey gives "". The cast throws if the value is not a string.
		/// </summary>
		private String readRegKey(String key,String defaultValue) {
			String res = "";

            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Mirilix Software\\Pushbutton PDF\\Office\\Word");
			if (rk != null) {
				res = (String)rk.GetValue(key,defaultValue);
				rk.Close();
			}
			
			return res;
		}

		/// <summary>
		/// CreateSubKey opens the subkey or creates it, and the value is stored as a string.
		/// </summary>
		private void writeRegKey(String key, String val) {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\Mirilix Software\\Pushbutton PDF\\Office\\Word");
			if (rk != null) {
				rk.SetValue(key, val);
				rk.Close();
			}
		}


		private void panelGraphic_Click(object sender, System.EventArgs e){
			// Hands the URL to the shell, which opens it with the associated program.
			Process.Start(BrandManager.CompanyURL);
		}

		/// <summary>
		/// Puts the tab's current quality choices into the store before handing that store to
		/// AdvancedSettingsForm, using the same mapping as SaveSettings.
		/// </summary>
		private void buttonAdvanced_Click(object sender, EventArgs e) {

			// Save what we already have
			m_oPlugin.GlobalConversionSettings.SetString("LineQuality", radioButtonDraft.Checked);


			if (comboBoxRasterImageQuality.Text == "[Default]"){
				m_oPlugin.GlobalConversionSettings.SetString("ImageResDPI", "-1");
			} else {
				m_oPlugin.GlobalConversionSettings.SetString("ImageResDPI", comboBoxRasterImageQuality.Text);
			}
			m_oPlugin.GlobalConversionSettings.SetString("LineMergeOn", checkBoxLineMerge.Checked);


			// Show the Advanced Settings Dialog
			AdvancedSettingsForm dialog = new AdvancedSettingsForm(m_oPlugin.GlobalConversionSettings);
			// Only on OK are the controls refreshed from the store. Otherwise they keep their
			// state, while the store keeps the values written above.
			if (dialog.ShowDialog() == DialogResult.OK) {

				// Use whatever is in the dialog
				radioButtonDraft.Checked = m_oPlugin.GlobalConversionSettings.GetBool("LineQuality");
				radioButtonPrint.Checked = !m_oPlugin.GlobalConversionSettings.GetBool("LineQuality");
				checkBoxLineMerge.Checked = m_oPlugin.GlobalConversionSettings.GetBool("LineMergeOn");
				
				// Any exception here leaves the combo as it was.
				try {
					string sImageRes = m_oPlugin.GlobalConversionSettings.GetString("ImageResDPI");
					// "-1" maps back to the last entry. Other text selects a list item only when
					// one matches exactly, since the combo is a DropDownList.
					if (sImageRes == "-1") {
						comboBoxRasterImageQuality.SelectedIndex = comboBoxRasterImageQuality.Items.Count - 1;
					} else {
						comboBoxRasterImageQuality.Text = sImageRes;
					}

				} catch (Exception) {}
			}
			// A form shown with ShowDialog is not disposed on closing, so it is disposed here.
			dialog.Dispose();
		}
			

		/// <summary>
		/// Shared by the Selection, Current and All buttons, and fired both when a button becomes
		/// checked and when it becomes unchecked.
		/// </summary>
		private void radioButtonPlotSelection_CheckedChanged(object sender, System.EventArgs e) {
			textBoxPlotPages.Enabled = false;
			checkBoxAbsolutePages.Enabled = false;
		}

		/// <summary>
		/// This also fires when Pages becomes unchecked. Disabling the page fields after leaving
		/// Pages then depends on the other buttons' handler.
		/// </summary>
		private void radioButtonPlotPages_CheckedChanged(object sender, System.EventArgs e) {
			textBoxPlotPages.Enabled = true;
			checkBoxAbsolutePages.Enabled = true;
		}

		private void checkBoxBookmarks_CheckedChanged(object sender, System.EventArgs e) {
			// Changing Enabled raises EnabledChanged on the headings button, which refreshes the
			// headings combo.
			radioButtonBookmarksToc.Enabled = checkBoxBookmarks.Checked;
			radioButtonBookmarksHeadings.Enabled = checkBoxBookmarks.Checked;
		}

		private void radioButtonBookmarksHeadings_CheckedChanged(object sender, System.EventArgs e) {
			// The combo is enabled only when the headings button is both enabled and checked. For
			// example, with bookmarks off it stays disabled even if headings is checked.
			if (radioButtonBookmarksHeadings.Enabled && radioButtonBookmarksHeadings.Checked) {
				comboBoxBookmarksHeadings.Enabled = true;
			} else {
				comboBoxBookmarksHeadings.Enabled = false;
			}
		}

		/// <summary>
		/// Same rule as the CheckedChanged handler, so a change in either state re-evaluates the
		/// combo.
		/// </summary>
		private void radioButtonBookmarksHeadings_EnabledChanged(object sender, System.EventArgs e) {
			if (radioButtonBookmarksHeadings.Enabled && radioButtonBookmarksHeadings.Checked) {
				comboBoxBookmarksHeadings.Enabled = true;
			} else {
				comboBoxBookmarksHeadings.Enabled = false;
			}
		}

		private void buttonFolderOptions_Click(object sender, EventArgs e) {
			// Shown modally with this tab as owner, then disposed. Its result is not read.
			FolderOptionsForm form = new FolderOptionsForm(m_oPlugin.GlobalConversionSettings, USE_LAST_FOLDER);
			form.ShowDialog(this);
			form.Dispose();
		}


		#endregion
		
	}
}
