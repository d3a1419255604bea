/*
 * Edits the page setup of the active document through an ATabin tab. LoadSettings takes the
 * document's APageSetup and media list, rebuilds the page-setup combo (native default, Custom,
 * then global setups), and selects the stored choice with events held off. HandleSettings then
 * copies stored values into the controls, converting points to inches, and ControlPageSetup and
 * ControlPaperSizes decide what is editable. Picking another combo entry reinitializes the live
 * page setup from that source and reloads the controls. OnOk writes the controls back in points
 * and calls Update, while OnCancel calls Restore.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Mirilix;
using Mirilix.SDK;
using Mirilix.SDK.GUI;

namespace Mirilix.Tab
{
	/// <summary>
	/// Tab for editing the page setup used when converting spreadsheets.
	/// </summary>
	public class ExcelPageSetupTab : Mirilix.SDK.ATabin
	{
		#region Public constants
		/// <summary> Key to lookup unsaved Page Setup selection state in datahash </summary>
		public const String USE_PAGE_SETUP = "UsePageSetup";

		/// <summary> Key to lookup unsaved Paper Margin - Top state in datahash </summary>
		public const String PAPER_MARGIN_TOP = "PaperMarginTop";

		/// <summary> Key to lookup unsaved Paper Margin - Bottom state in datahash </summary>
		public const String PAPER_MARGIN_BOTTOM = "PaperMarginBottom";

		/// <summary> Key to lookup unsaved Paper Margin - Left state in datahash </summary>
		public const String PAPER_MARGIN_LEFT = "PaperMarginLeft";

		/// <summary> Key to lookup unsaved Paper Margin - Right state in datahash </summary>
		public const String PAPER_MARGIN_RIGHT = "PaperMarginRight";

		/// <summary> Key to lookup unsaved Paper Margin - Header state in datahash </summary>
		public const String PAPER_MARGIN_HEADER = "PaperMarginHeader";

		/// <summary> Key to lookup unsaved Paper Margin - Footer state in datahash </summary>
		public const String PAPER_MARGIN_FOOTER = "PaperMarginFooter";

		/// <summary> Key to lookup unsaved Use Standard Margins state in datahash </summary>
		public const String USE_STANDARD_MARGINS = "UseStandardMargins";

		/// <summary> Key to lookup unsaved Use Zoom state in datahash </summary>
		public const String USE_ZOOM = "UseZoom";

		/// <summary> Key to lookup unsaved Zoom Scale state in datahash </summary>
		public const String ZOOM = "Zoom";

		/// <summary> Key to lookup unsaved Fit to N Pages Tall state in datahash </summary>
		public const String FIT_TO_PAGES_TALL = "FitToPagesTall";

		/// <summary> Key to lookup unsaved Fit to N Pages Wide state in datahash </summary>
		public const String FIT_TO_PAGES_WIDE = "FitToPagesWide";

		/// <summary> Key to lookup unsaved Drawing Color state in datahash </summary>
		public const String DRAWING_COLOR = "DrawingColor";

		/// <summary> Key to lookup unsaved Draft Quality state in datahash </summary>
		public const String DRAFT_QUALITY = "DraftQuality";

		/// <summary> Key to lookup unsaved Print Comments state in datahash </summary>
		public const String PRINT_COMMENTS = "PrintComments";

		/// <summary> Key to lookup unsaved Print Cell Errors state in datahash </summary>
		public const String PRINT_CELL_ERRORS = "PrintCellErrors";

		/// <summary> Key to lookup unsaved Print Gridlines state in datahash </summary>
		public const String PRINT_GRIDLINES = "PrintGridlines";

		/// <summary> Key to lookup unsaved Chart Size state in datahash </summary>
		public const String CHART_SIZE = "ChartSize";

		/// <summary> Key to lookup unsaved Paper Size Type (Media Based, or User Defined) state in datahash </summary>
		public const String PLOT_SIZE_TYPE = "PlotSizeType";

		/// <summary> Key to lookup unsaved Paper Type state in datahash </summary>
		public const String MEDIA_NAME = "MediaName";

		/// <summary> Key to lookup unsaved Paper Sizes state in datahash </summary>
		public const String MEDIAS = "Medias";

		/// <summary> Key to lookup unsaved User Defined Paper Width state in datahash </summary>
		public const String PAPER_WIDTH = "PaperWidth";

		/// <summary> Key to lookup unsaved User Defined Paper Height state in datahash </summary>
		public const String PAPER_HEIGHT = "PaperHeight";

		/// <summary> Key to lookup unsaved Page Orientation state in datahash. </summary>
		public const String PAGE_ORIENTATION = "PageOrientation";
		#endregion

		#region Private Fields
		//Page Setup States
		private const int PAGE_SETUP_MIRILIX_DEFAULT = 0;
		/// <summary>
		/// USE_PAGE_SETUP holds one of these three values. LoadSettings maps 0 and 1 to combo
		/// indices 0 and 1, and maps 2 to whichever entry at index 2 or later matches
		/// GlobalPageSetupSelected. SavePageSetupSelection does the reverse.
		/// </summary>
		private const int PAGE_SETUP_MIRILIX_LOCAL = 1;
		private const int PAGE_SETUP_MIRILIX_GLOBAL = 2;

		// color settings
		private const int COLOR_GRAYSCALE = 0;
		/// <summary>
		/// DRAWING_COLOR holds one of these values. On save, black and white is written as "1" and
		/// anything else as "0". On load, any unknown value shows as grayscale.
		/// </summary>
		private const int COLOR_BLACK_AND_WHITE = 1;

		// paper orientation
		private const int ORIENTATION_PORTRAIT = 1;
		/// <summary>
		/// PAGE_ORIENTATION holds one of these values. Every reader treats any value other than
		/// ORIENTATION_LANDSCAPE as portrait.
		/// </summary>
		private const int ORIENTATION_LANDSCAPE = 2;

		// cell errors as
		private const int CELL_ERRORS_DISPLAYED = (int)Microsoft.Office.Interop.Excel.XlPrintErrors.xlPrintErrorsDisplayed;
		/// <summary>
		/// The stored cell-error values are Excel's own XlPrintErrors numbers. The combo order
		/// Displayed, Blank, Dash, NA is hard-coded as indices 0 to 3 in both HandleSettings and
		/// SavePageSetupSelection.
		/// </summary>
		private const int CELL_ERRORS_BLANK = (int)Microsoft.Office.Interop.Excel.XlPrintErrors.xlPrintErrorsBlank;
		private const int CELL_ERRORS_DASH = (int)Microsoft.Office.Interop.Excel.XlPrintErrors.xlPrintErrorsDash;
		private const int CELL_ERRORS_NA = (int)Microsoft.Office.Interop.Excel.XlPrintErrors.xlPrintErrorsNA;

		//places comments
		private const int COMMENTS_NONE = (int)Microsoft.Office.Interop.Excel.XlPrintLocation.xlPrintNoComments;
		/// <summary>
		/// The stored comment values are Excel's XlPrintLocation numbers. Combo index 1 is end of
		/// sheet and index 2 is in place, which is not the order these constants are declared in.
		/// </summary>
		private const int COMMENTS_DISPLAYED = (int)Microsoft.Office.Interop.Excel.XlPrintLocation.xlPrintInPlace;
		private const int COMMENTS_ENDOFSHEET = (int)Microsoft.Office.Interop.Excel.XlPrintLocation.xlPrintSheetEnd;

		#region General page setup
		/// <summary>
		/// After LoadPageSetupSelection, index 0 is the native default, index 1 is Custom, and
		/// indices 2 and up are global setups. Every switch on SelectedIndex in this class depends
		/// on that layout.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxPageSetup;
		private System.Windows.Forms.Label labelPageSetup;
		private GroupBox groupBoxPaperMargins;
		private GroupBox groupBoxColorSettings;
		private GroupBox groupBoxPaperSize;
		private GroupBox groupBoxWorkseetScale;
		private Label labelHeader;
		private Label labelFooter;
		private Label labelRight;
		private Label labelLeft;
		private Label labelBottom;
		private Label labelTop;
		private CheckBox checkBoxUseStandardMargins;
		private Label label1;
		private RadioButton radioButtonFitTo;
		private NumericUpDown numericUpDownFitToPagesWide;
		private Label labelAdjustTo;
		private Label label2;
		private RadioButton radioButtonAdjustTo;
		private Label labelWidth;
		private TextBox textBoxHeight;
		/// <summary>
		/// Display only: ControlPaperSizes disables both size text boxes in every path it takes.
		/// </summary>
		private TextBox textBoxWidth;
		private RadioButton radioButtonLandscape;
		private RadioButton radioButtonPortrait;
		/// <summary>
		/// Index 0 holds the plain string "Default" and every later item is a Media. Code casts
		/// only items at index 1 or more to Media.
		/// </summary>
		private ComboBox comboBoxPaperSize;
		private GroupBox groupBoxPrintWorksheet;
		private ComboBox comboBoxCellErrorsAs;
		private Label labelCellErrorsAs;
		private Label labelComments;
		private ComboBox comboBoxComments;
		private CheckBox checkBoxGridlines;
		private GroupBox groupBoxMiscSettings;
		private Label labelHeight;
		private NumericUpDown numericUpDownFitToPagesTall;
		/// <summary>
		/// The designer limits this box to 10–400 in steps of 10, starting at 100. A stored ZOOM
		/// outside that range throws when assigned in HandleSettings.
		/// </summary>
		private NumericUpDown numericUpDownAdjustTo;
		private NumericUpDown numericUpDownMarginsHeader;
		private NumericUpDown numericUpDownMarginsFooter;
		private NumericUpDown numericUpDownMarginsRight;
		private NumericUpDown numericUpDownMarginsLeft;
		private NumericUpDown numericUpDownMarginsBottom;
		/// <summary>
		/// The margin boxes show inches with two decimals and a 0.25 step. The page setup stores
		/// the same margins in points, at 72 per inch.
		/// </summary>
		private NumericUpDown numericUpDownMarginsTop;
		private RadioButton radioButtonBlackAndWhite;
		private RadioButton radioButtonColorGrayScale;
		private CheckBox checkBoxDraftQuality;
		private Label labelHeightInches;
		private Label labelWidthInches;

		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Button for managing page setups
		/// </summary>
		private Button buttonManage;
		#endregion

		#region Public Fields
		#endregion

		#region Constructor

		/// <summary>
		/// Starts with events enabled and management allowed. LoadPageSetupSelection later replaces
		/// m_userManage with the real global write check.
		/// </summary>
		public ExcelPageSetupTab()
		{
			/* Required for Windows Form Designer support */
			
			InitializeComponent();

			HelpContextID = 50;

			m_ignoreEvents = false;
			m_userManage = true;
			
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base class
		/// release the controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcelPageSetupTab));
            this.comboBoxPageSetup = new System.Windows.Forms.ComboBox();
            this.labelPageSetup = new System.Windows.Forms.Label();
            this.groupBoxPaperMargins = new System.Windows.Forms.GroupBox();
            this.numericUpDownMarginsHeader = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarginsRight = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarginsFooter = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarginsLeft = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarginsBottom = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarginsTop = new System.Windows.Forms.NumericUpDown();
            this.labelHeader = new System.Windows.Forms.Label();
            this.labelFooter = new System.Windows.Forms.Label();
            this.labelRight = new System.Windows.Forms.Label();
            this.labelLeft = new System.Windows.Forms.Label();
            this.labelBottom = new System.Windows.Forms.Label();
            this.labelTop = new System.Windows.Forms.Label();
            this.checkBoxUseStandardMargins = new System.Windows.Forms.CheckBox();
            this.groupBoxColorSettings = new System.Windows.Forms.GroupBox();
            this.radioButtonBlackAndWhite = new System.Windows.Forms.RadioButton();
            this.radioButtonColorGrayScale = new System.Windows.Forms.RadioButton();
            this.checkBoxDraftQuality = new System.Windows.Forms.CheckBox();
            this.groupBoxPaperSize = new System.Windows.Forms.GroupBox();
            this.labelHeightInches = new System.Windows.Forms.Label();
            this.labelWidthInches = new System.Windows.Forms.Label();
            this.labelHeight = new System.Windows.Forms.Label();
            this.labelWidth = new System.Windows.Forms.Label();
            this.textBoxHeight = new System.Windows.Forms.TextBox();
            this.textBoxWidth = new System.Windows.Forms.TextBox();
            this.radioButtonLandscape = new System.Windows.Forms.RadioButton();
            this.radioButtonPortrait = new System.Windows.Forms.RadioButton();
            this.comboBoxPaperSize = new System.Windows.Forms.ComboBox();
            this.groupBoxWorkseetScale = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDownFitToPagesTall = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownFitToPagesWide = new System.Windows.Forms.NumericUpDown();
            this.radioButtonFitTo = new System.Windows.Forms.RadioButton();
            this.labelAdjustTo = new System.Windows.Forms.Label();
            this.numericUpDownAdjustTo = new System.Windows.Forms.NumericUpDown();
            this.radioButtonAdjustTo = new System.Windows.Forms.RadioButton();
            this.groupBoxPrintWorksheet = new System.Windows.Forms.GroupBox();
            this.comboBoxCellErrorsAs = new System.Windows.Forms.ComboBox();
            this.labelCellErrorsAs = new System.Windows.Forms.Label();
            this.labelComments = new System.Windows.Forms.Label();
            this.comboBoxComments = new System.Windows.Forms.ComboBox();
            this.checkBoxGridlines = new System.Windows.Forms.CheckBox();
            this.groupBoxMiscSettings = new System.Windows.Forms.GroupBox();
            this.buttonManage = new System.Windows.Forms.Button();
            this.groupBoxPaperMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsTop)).BeginInit();
            this.groupBoxColorSettings.SuspendLayout();
            this.groupBoxPaperSize.SuspendLayout();
            this.groupBoxWorkseetScale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFitToPagesTall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFitToPagesWide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAdjustTo)).BeginInit();
            this.groupBoxPrintWorksheet.SuspendLayout();
            this.groupBoxMiscSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxPageSetup
            // 
            this.comboBoxPageSetup.AccessibleDescription = null;
            this.comboBoxPageSetup.AccessibleName = null;
            resources.ApplyResources(this.comboBoxPageSetup, "comboBoxPageSetup");
            this.comboBoxPageSetup.BackgroundImage = null;
            this.comboBoxPageSetup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPageSetup.Font = null;
            this.comboBoxPageSetup.Items.AddRange(new object[] {
            resources.GetString("comboBoxPageSetup.Items"),
            resources.GetString("comboBoxPageSetup.Items1"),
            resources.GetString("comboBoxPageSetup.Items2")});
            this.comboBoxPageSetup.Name = "comboBoxPageSetup";
            this.comboBoxPageSetup.SelectedIndexChanged += new System.EventHandler(this.OnSelectIndexChangedPageSetup);
            // 
            // labelPageSetup
            // 
            this.labelPageSetup.AccessibleDescription = null;
            this.labelPageSetup.AccessibleName = null;
            resources.ApplyResources(this.labelPageSetup, "labelPageSetup");
            this.labelPageSetup.Font = null;
            this.labelPageSetup.Name = "labelPageSetup";
            // 
            // groupBoxPaperMargins
            // 
            this.groupBoxPaperMargins.AccessibleDescription = null;
            this.groupBoxPaperMargins.AccessibleName = null;
            resources.ApplyResources(this.groupBoxPaperMargins, "groupBoxPaperMargins");
            this.groupBoxPaperMargins.BackgroundImage = null;
            this.groupBoxPaperMargins.Controls.Add(this.numericUpDownMarginsHeader);
            this.groupBoxPaperMargins.Controls.Add(this.numericUpDownMarginsRight);
            this.groupBoxPaperMargins.Controls.Add(this.numericUpDownMarginsFooter);
            this.groupBoxPaperMargins.Controls.Add(this.numericUpDownMarginsLeft);
            this.groupBoxPaperMargins.Controls.Add(this.numericUpDownMarginsBottom);
            this.groupBoxPaperMargins.Controls.Add(this.numericUpDownMarginsTop);
            this.groupBoxPaperMargins.Controls.Add(this.labelHeader);
            this.groupBoxPaperMargins.Controls.Add(this.labelFooter);
            this.groupBoxPaperMargins.Controls.Add(this.labelRight);
            this.groupBoxPaperMargins.Controls.Add(this.labelLeft);
            this.groupBoxPaperMargins.Controls.Add(this.labelBottom);
            this.groupBoxPaperMargins.Controls.Add(this.labelTop);
            this.groupBoxPaperMargins.Controls.Add(this.checkBoxUseStandardMargins);
            this.groupBoxPaperMargins.Font = null;
            this.groupBoxPaperMargins.Name = "groupBoxPaperMargins";
            this.groupBoxPaperMargins.TabStop = false;
            // 
            // numericUpDownMarginsHeader
            // 
            this.numericUpDownMarginsHeader.AccessibleDescription = null;
            this.numericUpDownMarginsHeader.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownMarginsHeader, "numericUpDownHeader");
            this.numericUpDownMarginsHeader.DecimalPlaces = 2;
            this.numericUpDownMarginsHeader.Font = null;
            this.numericUpDownMarginsHeader.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.numericUpDownMarginsHeader.Name = "numericUpDownHeader";
            // 
            // numericUpDownMarginsRight
            // 
            this.numericUpDownMarginsRight.AccessibleDescription = null;
            this.numericUpDownMarginsRight.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownMarginsRight, "numericUpDownRight");
            this.numericUpDownMarginsRight.DecimalPlaces = 2;
            this.numericUpDownMarginsRight.Font = null;
            this.numericUpDownMarginsRight.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.numericUpDownMarginsRight.Name = "numericUpDownRight";
            // 
            // numericUpDownMarginsFooter
            // 
            this.numericUpDownMarginsFooter.AccessibleDescription = null;
            this.numericUpDownMarginsFooter.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownMarginsFooter, "numericUpDownFooter");
            this.numericUpDownMarginsFooter.DecimalPlaces = 2;
            this.numericUpDownMarginsFooter.Font = null;
            this.numericUpDownMarginsFooter.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.numericUpDownMarginsFooter.Name = "numericUpDownFooter";
            // 
            // numericUpDownMarginsLeft
            // 
            this.numericUpDownMarginsLeft.AccessibleDescription = null;
            this.numericUpDownMarginsLeft.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownMarginsLeft, "numericUpDownLeft");
            this.numericUpDownMarginsLeft.DecimalPlaces = 2;
            this.numericUpDownMarginsLeft.Font = null;
            this.numericUpDownMarginsLeft.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.numericUpDownMarginsLeft.Name = "numericUpDownLeft";
            // 
            // numericUpDownMarginsBottom
            // 
            this.numericUpDownMarginsBottom.AccessibleDescription = null;
            this.numericUpDownMarginsBottom.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownMarginsBottom, "numericUpDownBottom");
            this.numericUpDownMarginsBottom.DecimalPlaces = 2;
            this.numericUpDownMarginsBottom.Font = null;
            this.numericUpDownMarginsBottom.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.numericUpDownMarginsBottom.Name = "numericUpDownBottom";
            // 
            // numericUpDownMarginsTop
            // 
            this.numericUpDownMarginsTop.AccessibleDescription = null;
            this.numericUpDownMarginsTop.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownMarginsTop, "numericUpDownTop");
            this.numericUpDownMarginsTop.DecimalPlaces = 2;
            this.numericUpDownMarginsTop.Font = null;
            this.numericUpDownMarginsTop.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.numericUpDownMarginsTop.Name = "numericUpDownTop";
            // 
            // labelHeader
            // 
            this.labelHeader.AccessibleDescription = null;
            this.labelHeader.AccessibleName = null;
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.Font = null;
            this.labelHeader.Name = "labelHeader";
            // 
            // labelFooter
            // 
            this.labelFooter.AccessibleDescription = null;
            this.labelFooter.AccessibleName = null;
            resources.ApplyResources(this.labelFooter, "labelFooter");
            this.labelFooter.Font = null;
            this.labelFooter.Name = "labelFooter";
            // 
            // labelRight
            // 
            this.labelRight.AccessibleDescription = null;
            this.labelRight.AccessibleName = null;
            resources.ApplyResources(this.labelRight, "labelRight");
            this.labelRight.Font = null;
            this.labelRight.Name = "labelRight";
            // 
            // labelLeft
            // 
            this.labelLeft.AccessibleDescription = null;
            this.labelLeft.AccessibleName = null;
            resources.ApplyResources(this.labelLeft, "labelLeft");
            this.labelLeft.Font = null;
            this.labelLeft.Name = "labelLeft";
            // 
            // labelBottom
            // 
            this.labelBottom.AccessibleDescription = null;
            this.labelBottom.AccessibleName = null;
            resources.ApplyResources(this.labelBottom, "labelBottom");
            this.labelBottom.Font = null;
            this.labelBottom.Name = "labelBottom";
            // 
            // labelTop
            // 
            this.labelTop.AccessibleDescription = null;
            this.labelTop.AccessibleName = null;
            resources.ApplyResources(this.labelTop, "labelTop");
            this.labelTop.Font = null;
            this.labelTop.Name = "labelTop";
            // 
            // checkBoxUseStandardMargins
            // 
            this.checkBoxUseStandardMargins.AccessibleDescription = null;
            this.checkBoxUseStandardMargins.AccessibleName = null;
            resources.ApplyResources(this.checkBoxUseStandardMargins, "checkBoxUseStandardMargins");
            this.checkBoxUseStandardMargins.BackgroundImage = null;
            this.checkBoxUseStandardMargins.Font = null;
            this.checkBoxUseStandardMargins.Name = "checkBoxUseStandardMargins";
            this.checkBoxUseStandardMargins.CheckedChanged += new System.EventHandler(this.OnCheckedChangedStandardMargins);
            // 
            // groupBoxColorSettings
            // 
            this.groupBoxColorSettings.AccessibleDescription = null;
            this.groupBoxColorSettings.AccessibleName = null;
            resources.ApplyResources(this.groupBoxColorSettings, "groupBoxColorSettings");
            this.groupBoxColorSettings.BackgroundImage = null;
            this.groupBoxColorSettings.Controls.Add(this.radioButtonBlackAndWhite);
            this.groupBoxColorSettings.Controls.Add(this.radioButtonColorGrayScale);
            this.groupBoxColorSettings.Font = null;
            this.groupBoxColorSettings.Name = "groupBoxColorSettings";
            this.groupBoxColorSettings.TabStop = false;
            // 
            // radioButtonBlackAndWhite
            // 
            this.radioButtonBlackAndWhite.AccessibleDescription = null;
            this.radioButtonBlackAndWhite.AccessibleName = null;
            resources.ApplyResources(this.radioButtonBlackAndWhite, "radioButtonBlackAndWhite");
            this.radioButtonBlackAndWhite.BackgroundImage = null;
            this.radioButtonBlackAndWhite.Font = null;
            this.radioButtonBlackAndWhite.Name = "radioButtonBlackAndWhite";
            // 
            // radioButtonColorGrayScale
            // 
            this.radioButtonColorGrayScale.AccessibleDescription = null;
            this.radioButtonColorGrayScale.AccessibleName = null;
            resources.ApplyResources(this.radioButtonColorGrayScale, "radioButtonColorGrayScale");
            this.radioButtonColorGrayScale.BackgroundImage = null;
            this.radioButtonColorGrayScale.Font = null;
            this.radioButtonColorGrayScale.Name = "radioButtonColorGrayScale";
            // 
            // checkBoxDraftQuality
            // 
            this.checkBoxDraftQuality.AccessibleDescription = null;
            this.checkBoxDraftQuality.AccessibleName = null;
            resources.ApplyResources(this.checkBoxDraftQuality, "checkBoxDraftQuality");
            this.checkBoxDraftQuality.BackgroundImage = null;
            this.checkBoxDraftQuality.Font = null;
            this.checkBoxDraftQuality.Name = "checkBoxDraftQuality";
            // 
            // groupBoxPaperSize
            // 
            this.groupBoxPaperSize.AccessibleDescription = null;
            this.groupBoxPaperSize.AccessibleName = null;
            resources.ApplyResources(this.groupBoxPaperSize, "groupBoxPaperSize");
            this.groupBoxPaperSize.BackgroundImage = null;
            this.groupBoxPaperSize.Controls.Add(this.labelHeightInches);
            this.groupBoxPaperSize.Controls.Add(this.labelWidthInches);
            this.groupBoxPaperSize.Controls.Add(this.labelHeight);
            this.groupBoxPaperSize.Controls.Add(this.labelWidth);
            this.groupBoxPaperSize.Controls.Add(this.textBoxHeight);
            this.groupBoxPaperSize.Controls.Add(this.textBoxWidth);
            this.groupBoxPaperSize.Controls.Add(this.radioButtonLandscape);
            this.groupBoxPaperSize.Controls.Add(this.radioButtonPortrait);
            this.groupBoxPaperSize.Controls.Add(this.comboBoxPaperSize);
            this.groupBoxPaperSize.Font = null;
            this.groupBoxPaperSize.Name = "groupBoxPaperSize";
            this.groupBoxPaperSize.TabStop = false;
            // 
            // labelHeightInches
            // 
            this.labelHeightInches.AccessibleDescription = null;
            this.labelHeightInches.AccessibleName = null;
            resources.ApplyResources(this.labelHeightInches, "labelHeightInches");
            this.labelHeightInches.Font = null;
            this.labelHeightInches.Name = "labelHeightInches";
            // 
            // labelWidthInches
            // 
            this.labelWidthInches.AccessibleDescription = null;
            this.labelWidthInches.AccessibleName = null;
            resources.ApplyResources(this.labelWidthInches, "labelWidthInches");
            this.labelWidthInches.Font = null;
            this.labelWidthInches.Name = "labelWidthInches";
            // 
            // labelHeight
            // 
            this.labelHeight.AccessibleDescription = null;
            this.labelHeight.AccessibleName = null;
            resources.ApplyResources(this.labelHeight, "labelHeight");
            this.labelHeight.Font = null;
            this.labelHeight.Name = "labelHeight";
            // 
            // labelWidth
            // 
            this.labelWidth.AccessibleDescription = null;
            this.labelWidth.AccessibleName = null;
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Font = null;
            this.labelWidth.Name = "labelWidth";
            // 
            // textBoxHeight
            // 
            this.textBoxHeight.AccessibleDescription = null;
            this.textBoxHeight.AccessibleName = null;
            resources.ApplyResources(this.textBoxHeight, "textBoxHeight");
            this.textBoxHeight.BackgroundImage = null;
            this.textBoxHeight.Font = null;
            this.textBoxHeight.Name = "textBoxHeight";
            // 
            // textBoxWidth
            // 
            this.textBoxWidth.AccessibleDescription = null;
            this.textBoxWidth.AccessibleName = null;
            resources.ApplyResources(this.textBoxWidth, "textBoxWidth");
            this.textBoxWidth.BackgroundImage = null;
            this.textBoxWidth.Font = null;
            this.textBoxWidth.Name = "textBoxWidth";
            // 
            // radioButtonLandscape
            // 
            this.radioButtonLandscape.AccessibleDescription = null;
            this.radioButtonLandscape.AccessibleName = null;
            resources.ApplyResources(this.radioButtonLandscape, "radioButtonLandscape");
            this.radioButtonLandscape.BackgroundImage = null;
            this.radioButtonLandscape.Font = null;
            this.radioButtonLandscape.Name = "radioButtonLandscape";
            // 
            // radioButtonPortrait
            // 
            this.radioButtonPortrait.AccessibleDescription = null;
            this.radioButtonPortrait.AccessibleName = null;
            resources.ApplyResources(this.radioButtonPortrait, "radioButtonPortrait");
            this.radioButtonPortrait.BackgroundImage = null;
            this.radioButtonPortrait.Font = null;
            this.radioButtonPortrait.Name = "radioButtonPortrait";
            // 
            // comboBoxPaperSize
            // 
            this.comboBoxPaperSize.AccessibleDescription = null;
            this.comboBoxPaperSize.AccessibleName = null;
            resources.ApplyResources(this.comboBoxPaperSize, "comboBoxPaperSize");
            this.comboBoxPaperSize.BackgroundImage = null;
            this.comboBoxPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPaperSize.Font = null;
            this.comboBoxPaperSize.Name = "comboBoxPaperSize";
            this.comboBoxPaperSize.SelectedIndexChanged += new System.EventHandler(this.OnSelectIndexChangedPaperSizes);
            // 
            // groupBoxWorkseetScale
            // 
            this.groupBoxWorkseetScale.AccessibleDescription = null;
            this.groupBoxWorkseetScale.AccessibleName = null;
            resources.ApplyResources(this.groupBoxWorkseetScale, "groupBoxWorkseetScale");
            this.groupBoxWorkseetScale.BackgroundImage = null;
            this.groupBoxWorkseetScale.Controls.Add(this.label2);
            this.groupBoxWorkseetScale.Controls.Add(this.numericUpDownFitToPagesTall);
            this.groupBoxWorkseetScale.Controls.Add(this.label1);
            this.groupBoxWorkseetScale.Controls.Add(this.numericUpDownFitToPagesWide);
            this.groupBoxWorkseetScale.Controls.Add(this.radioButtonFitTo);
            this.groupBoxWorkseetScale.Controls.Add(this.labelAdjustTo);
            this.groupBoxWorkseetScale.Controls.Add(this.numericUpDownAdjustTo);
            this.groupBoxWorkseetScale.Controls.Add(this.radioButtonAdjustTo);
            this.groupBoxWorkseetScale.Font = null;
            this.groupBoxWorkseetScale.Name = "groupBoxWorkseetScale";
            this.groupBoxWorkseetScale.TabStop = false;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // numericUpDownFitToPagesTall
            // 
            this.numericUpDownFitToPagesTall.AccessibleDescription = null;
            this.numericUpDownFitToPagesTall.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownFitToPagesTall, "numericUpDownFitToPagesTall");
            this.numericUpDownFitToPagesTall.Font = null;
            this.numericUpDownFitToPagesTall.Name = "numericUpDownFitToPagesTall";
            this.numericUpDownFitToPagesTall.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // numericUpDownFitToPagesWide
            // 
            this.numericUpDownFitToPagesWide.AccessibleDescription = null;
            this.numericUpDownFitToPagesWide.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownFitToPagesWide, "numericUpDownFitToPagesWide");
            this.numericUpDownFitToPagesWide.Font = null;
            this.numericUpDownFitToPagesWide.Name = "numericUpDownFitToPagesWide";
            this.numericUpDownFitToPagesWide.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radioButtonFitTo
            // 
            this.radioButtonFitTo.AccessibleDescription = null;
            this.radioButtonFitTo.AccessibleName = null;
            resources.ApplyResources(this.radioButtonFitTo, "radioButtonFitTo");
            this.radioButtonFitTo.BackgroundImage = null;
            this.radioButtonFitTo.Font = null;
            this.radioButtonFitTo.Name = "radioButtonFitTo";
            // 
            // labelAdjustTo
            // 
            this.labelAdjustTo.AccessibleDescription = null;
            this.labelAdjustTo.AccessibleName = null;
            resources.ApplyResources(this.labelAdjustTo, "labelAdjustTo");
            this.labelAdjustTo.Font = null;
            this.labelAdjustTo.Name = "labelAdjustTo";
            // 
            // numericUpDownAdjustTo
            // 
            this.numericUpDownAdjustTo.AccessibleDescription = null;
            this.numericUpDownAdjustTo.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownAdjustTo, "numericUpDownAdjustTo");
            this.numericUpDownAdjustTo.Font = null;
            this.numericUpDownAdjustTo.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownAdjustTo.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numericUpDownAdjustTo.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownAdjustTo.Name = "numericUpDownAdjustTo";
            this.numericUpDownAdjustTo.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // radioButtonAdjustTo
            // 
            this.radioButtonAdjustTo.AccessibleDescription = null;
            this.radioButtonAdjustTo.AccessibleName = null;
            resources.ApplyResources(this.radioButtonAdjustTo, "radioButtonAdjustTo");
            this.radioButtonAdjustTo.BackgroundImage = null;
            this.radioButtonAdjustTo.Font = null;
            this.radioButtonAdjustTo.Name = "radioButtonAdjustTo";
            // 
            // groupBoxPrintWorksheet
            // 
            this.groupBoxPrintWorksheet.AccessibleDescription = null;
            this.groupBoxPrintWorksheet.AccessibleName = null;
            resources.ApplyResources(this.groupBoxPrintWorksheet, "groupBoxPrintWorksheet");
            this.groupBoxPrintWorksheet.BackgroundImage = null;
            this.groupBoxPrintWorksheet.Controls.Add(this.comboBoxCellErrorsAs);
            this.groupBoxPrintWorksheet.Controls.Add(this.labelCellErrorsAs);
            this.groupBoxPrintWorksheet.Controls.Add(this.labelComments);
            this.groupBoxPrintWorksheet.Controls.Add(this.comboBoxComments);
            this.groupBoxPrintWorksheet.Font = null;
            this.groupBoxPrintWorksheet.Name = "groupBoxPrintWorksheet";
            this.groupBoxPrintWorksheet.TabStop = false;
            // 
            // comboBoxCellErrorsAs
            // 
            this.comboBoxCellErrorsAs.AccessibleDescription = null;
            this.comboBoxCellErrorsAs.AccessibleName = null;
            resources.ApplyResources(this.comboBoxCellErrorsAs, "comboBoxCellErrorsAs");
            this.comboBoxCellErrorsAs.BackgroundImage = null;
            this.comboBoxCellErrorsAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCellErrorsAs.Font = null;
            this.comboBoxCellErrorsAs.Items.AddRange(new object[] {
            resources.GetString("comboBoxCellErrorsAs.Items"),
            resources.GetString("comboBoxCellErrorsAs.Items1"),
            resources.GetString("comboBoxCellErrorsAs.Items2"),
            resources.GetString("comboBoxCellErrorsAs.Items3")});
            this.comboBoxCellErrorsAs.Name = "comboBoxCellErrorsAs";
            // 
            // labelCellErrorsAs
            // 
            this.labelCellErrorsAs.AccessibleDescription = null;
            this.labelCellErrorsAs.AccessibleName = null;
            resources.ApplyResources(this.labelCellErrorsAs, "labelCellErrorsAs");
            this.labelCellErrorsAs.Font = null;
            this.labelCellErrorsAs.Name = "labelCellErrorsAs";
            // 
            // labelComments
            // 
            this.labelComments.AccessibleDescription = null;
            this.labelComments.AccessibleName = null;
            resources.ApplyResources(this.labelComments, "labelComments");
            this.labelComments.Font = null;
            this.labelComments.Name = "labelComments";
            // 
            // comboBoxComments
            // 
            this.comboBoxComments.AccessibleDescription = null;
            this.comboBoxComments.AccessibleName = null;
            resources.ApplyResources(this.comboBoxComments, "comboBoxComments");
            this.comboBoxComments.BackgroundImage = null;
            this.comboBoxComments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxComments.Font = null;
            this.comboBoxComments.Items.AddRange(new object[] {
            resources.GetString("comboBoxComments.Items"),
            resources.GetString("comboBoxComments.Items1"),
            resources.GetString("comboBoxComments.Items2")});
            this.comboBoxComments.Name = "comboBoxComments";
            // 
            // checkBoxGridlines
            // 
            this.checkBoxGridlines.AccessibleDescription = null;
            this.checkBoxGridlines.AccessibleName = null;
            resources.ApplyResources(this.checkBoxGridlines, "checkBoxGridlines");
            this.checkBoxGridlines.BackgroundImage = null;
            this.checkBoxGridlines.Font = null;
            this.checkBoxGridlines.Name = "checkBoxGridlines";
            // 
            // groupBoxMiscSettings
            // 
            this.groupBoxMiscSettings.AccessibleDescription = null;
            this.groupBoxMiscSettings.AccessibleName = null;
            resources.ApplyResources(this.groupBoxMiscSettings, "groupBoxMiscSettings");
            this.groupBoxMiscSettings.BackgroundImage = null;
            this.groupBoxMiscSettings.Controls.Add(this.checkBoxGridlines);
            this.groupBoxMiscSettings.Controls.Add(this.checkBoxDraftQuality);
            this.groupBoxMiscSettings.Font = null;
            this.groupBoxMiscSettings.Name = "groupBoxMiscSettings";
            this.groupBoxMiscSettings.TabStop = false;
            // 
            // buttonManage
            // 
            this.buttonManage.AccessibleDescription = null;
            this.buttonManage.AccessibleName = null;
            resources.ApplyResources(this.buttonManage, "buttonManage");
            this.buttonManage.BackgroundImage = null;
            this.buttonManage.Font = null;
            this.buttonManage.Name = "buttonManage";
            this.buttonManage.Click += new System.EventHandler(this.OnClickButtonManage);
            // 
            // ExcelPageSetupTab
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonManage);
            this.Controls.Add(this.groupBoxMiscSettings);
            this.Controls.Add(this.groupBoxPrintWorksheet);
            this.Controls.Add(this.groupBoxWorkseetScale);
            this.Controls.Add(this.groupBoxPaperSize);
            this.Controls.Add(this.groupBoxPaperMargins);
            this.Controls.Add(this.labelPageSetup);
            this.Controls.Add(this.comboBoxPageSetup);
            this.Controls.Add(this.groupBoxColorSettings);
            this.Name = "ExcelPageSetupTab";
            this.groupBoxPaperMargins.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarginsTop)).EndInit();
            this.groupBoxColorSettings.ResumeLayout(false);
            this.groupBoxPaperSize.ResumeLayout(false);
            this.groupBoxPaperSize.PerformLayout();
            this.groupBoxWorkseetScale.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFitToPagesTall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFitToPagesWide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAdjustTo)).EndInit();
            this.groupBoxPrintWorksheet.ResumeLayout(false);
            this.groupBoxMiscSettings.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region ATabin Overrides
		/// <summary>
		/// Must run before any other method here, because it sets m_pageSetup and m_medias, which
		/// they all read.
		/// </summary>
		public override void LoadSettings()
		{
			m_pageSetup = m_oPlugin.GetActiveDoc().PageSetup;

			// HandleSettings later enumerates this list and casts every element to Media.
			m_medias = (ArrayList)m_pageSetup.Get(MEDIAS);

			// Keeps OnSelectIndexChangedPageSetup from calling Initialize on the page setup while
			// the combo is rebuilt and its stored choice selected. Otherwise the values about to
			// be shown would be replaced.
			m_ignoreEvents = true;
			LoadPageSetupSelection();
			int selected = m_pageSetup.GetInt(USE_PAGE_SETUP);

			switch (selected)
			{
				case PAGE_SETUP_MIRILIX_DEFAULT: // Native Default
					comboBoxPageSetup.SelectedIndex = 0;
					break;
				case PAGE_SETUP_MIRILIX_LOCAL:
					comboBoxPageSetup.SelectedIndex = 1;
					break;
				// Searches from index 2 because global entries start there. For example, with
				// globals "A" and "B" and a stored name "B", index 3 is selected. A missing name
				// falls back to index 0.
				case PAGE_SETUP_MIRILIX_GLOBAL:
					bool found = false;
					string globalName = m_pageSetup.GetString("GlobalPageSetupSelected");
					
					// Select global page setups
					for (int i = 2; i < comboBoxPageSetup.Items.Count; i++)
					{
						if (((PageSetupListItem)comboBoxPageSetup.Items[i]).Name == globalName)
						{
							comboBoxPageSetup.SelectedIndex = i;
							found = true;
							break;
						}
					}
					
					// If the selected global is not found, return to the native default
					if (!found)
						comboBoxPageSetup.SelectedIndex = 0;

					break;
			}

			m_ignoreEvents = false;
			// Runs once, after events are re-enabled, so the controls reflect whatever entry ended
			// up selected.
			HandleSettings();
		}

		/// <summary>
		/// Clears and refills the page-setup combo, and refreshes m_userManage and the Manage
		/// button. Any exception is swallowed, so the combo may be left with only some entries.
		/// </summary>
		private void LoadPageSetupSelection()
		{
			try
			{
				m_userManage = APageSetup.IsGlobalWritable(m_oPlugin.GlobalConversionSettings.AppName);
				buttonManage.Enabled = m_userManage;

				comboBoxPageSetup.Items.Clear();

				// Add the application default
				string nativeName = m_pageSetup.NativePageSetupName;
				// Native and Custom entries pass -1 as their index; global entries pass their
				// position in GlobalPageSetupNames.
				comboBoxPageSetup.Items.Add(new PageSetupListItem(pbPageSetupTypeEnu.pbPageSetupTypeDefault, nativeName, -1, false));

				// Add the editable local page setup
				comboBoxPageSetup.Items.Add(new PageSetupListItem(pbPageSetupTypeEnu.pbPageSetupTypeCustom, "Custom", -1, false));

				// Add all the site selected global page setups
				// If the user can not write to the global page setup add it as disabled
				string[] pageSetupNames = m_pageSetup.GlobalPageSetupNames;
				// Global page setups are loaded before the list is filled. Each global item is
				// flagged disabled when the user cannot write global setups.
				m_pageSetup.LoadGlobalPageSetups(m_oPlugin.GetActiveDoc());
				for (int i = 0; i < pageSetupNames.Length; i++)
				{
					comboBoxPageSetup.Items.Add(new PageSetupListItem(pbPageSetupTypeEnu.pbPageSetupTypeSite, pageSetupNames[i], i, !m_userManage));
				}

			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Needed because picking another combo entry, or checking standard margins, calls
		/// Initialize on the live page setup before OK is pressed.
		/// </summary>
		public override void OnCancel(object sender, System.EventArgs e)
		{
			// restore the Page Setup back to it's original state.
			m_pageSetup.Restore();
		}

		/// <summary>
		/// Copies the controls into the page setup first, then asks the document's page setup to
		/// Update under the selected entry's name. Failures are only logged.
		/// </summary>
		public override void OnOk(object sender, EventArgs e)
		{
			try
			{
				SavePageSetupSelection();
				ANativeDoc doc = m_oPlugin.GetActiveDoc();

				doc.PageSetup.Update(doc, ((PageSetupListItem)comboBoxPageSetup.SelectedItem).Name);
			}
			catch (System.Exception ex)
			{
				PushbuttonPub.log.Err("Tab.ExcelPageSetupTab.buttonOK_Click()", null, ex);
			}
		}


		/// <summary>
		/// When checked, initializes the document's page setup to the native default, reads its
		/// margins from m_pageSetup into the boxes, and initializes again by combo index. That
		/// second call uses the Site type for every global entry. It does not look at
		/// m_ignoreEvents, so it also runs when HandleSettings changes the check box.
		/// </summary>
		private void OnCheckedChangedStandardMargins(Object sender, EventArgs e)
		{
			bool enabled;
			if (checkBoxUseStandardMargins.Checked)
			{
				enabled = false;
				ANativeDoc doc = m_oPlugin.GetActiveDoc();
				doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.pbPageSetupTypeDefault);
				// Values are in points, PageSetup.DataHash stores 72 points to the inch

				numericUpDownMarginsTop.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_TOP) / 72.0);
				numericUpDownMarginsBottom.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_BOTTOM) / 72.0);
				numericUpDownMarginsLeft.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_LEFT) / 72.0);
				numericUpDownMarginsRight.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_RIGHT) / 72.0);
				numericUpDownMarginsHeader.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_HEADER) / 72.0);
				numericUpDownMarginsFooter.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_FOOTER) / 72.0);

				switch (comboBoxPageSetup.SelectedIndex)
				{
					case 0:
						doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.pbPageSetupTypeDefault);
						break;
					case 1:
						doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.pbPageSetupTypeCustom);
						break;
					default:
						doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.pbPageSetupTypeSite);
						break;
				}

			}
			else
			{
				enabled = true;
			}

			// Checked means the margins come from the default and cannot be edited; unchecked
			// re-enables all six boxes.
			numericUpDownMarginsTop.Enabled = enabled;
			numericUpDownMarginsBottom.Enabled = enabled;
			numericUpDownMarginsLeft.Enabled = enabled;
			numericUpDownMarginsRight.Enabled = enabled;
			numericUpDownMarginsHeader.Enabled = enabled;
			numericUpDownMarginsFooter.Enabled = enabled;
		}


		
		/// <summary>
		/// Skipped while the combo is being filled by code. Otherwise it re-seeds the page setup
		/// from the chosen source (global entries by Name) and reloads every control from it.
		/// </summary>
		private void OnSelectIndexChangedPageSetup(object sender, EventArgs e)
		{
			if (m_ignoreEvents)
				return;
			ANativeDoc doc = m_oPlugin.GetActiveDoc();

			switch (comboBoxPageSetup.SelectedIndex)
			{
				case 0: // Native Default
					doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.pbPageSetupTypeDefault);
					break;
				case 1: // Local version
					doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.pbPageSetupTypeCustom);
					break;
				default: // Global
					doc.PageSetup.InitalizeGlobal(doc, ((PageSetupListItem)comboBoxPageSetup.SelectedItem).Name);
					break;
			}
			HandleSettings();
		}

		/// <summary>
		/// Runs both on user choice and whenever HandleSettings clears or sets the paper list.
		/// </summary>
		private void OnSelectIndexChangedPaperSizes(object sender, EventArgs e)
		{
			ControlPaperSizes();
		}
		#endregion

		#region Control Events
		/// <summary>
		/// Loads the page setup values into the controls.
		/// </summary>
		private void HandleSettings()
		{
			// Each section has its own try, so one bad stored value is logged and the remaining
			// sections still load. The outer Begin is always paired with End in the finally block.
			try
			{
				PushbuttonPub.log.Begin("ExcelPageSetupTab.HandleSettings()");

				// ************ Margins ************
				try
				{
					// Values are in points, 72 points to the inch
					numericUpDownMarginsTop.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_TOP) / 72.0);
					// A value outside a box's Minimum/Maximum throws here, which skips the
					// remaining margins and the standard-margins check box.
					numericUpDownMarginsBottom.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_BOTTOM) / 72.0);
					numericUpDownMarginsLeft.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_LEFT) / 72.0);
					numericUpDownMarginsRight.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_RIGHT) / 72.0);
					numericUpDownMarginsHeader.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_HEADER) / 72.0);
					numericUpDownMarginsFooter.Value = (decimal)(m_pageSetup.GetDouble(PAPER_MARGIN_FOOTER) / 72.0);

					// Changing Checked fires OnCheckedChangedStandardMargins, which refills and
					// disables the margin boxes when it becomes true.
					checkBoxUseStandardMargins.Checked = m_pageSetup.GetBool(USE_STANDARD_MARGINS);
				}
				catch (Exception ex)
				{
					PushbuttonPub.log.Err(null, "Error Handling Margins", ex);
				}
				// ************ Color ************
				try
				{
					int drawingColor = m_pageSetup.GetInt(DRAWING_COLOR);

					switch (drawingColor)
					{
						case COLOR_GRAYSCALE:
							radioButtonColorGrayScale.Checked = true;
							break;
						case COLOR_BLACK_AND_WHITE:
							radioButtonBlackAndWhite.Checked = true;
							break;
						default:
							radioButtonColorGrayScale.Checked = true;
							break;
					}
				}
				catch (Exception ex)
				{
					PushbuttonPub.log.Err(null, "Error Handling Color", ex);
				}

				try
				{
					checkBoxDraftQuality.Checked = m_pageSetup.GetBool(DRAFT_QUALITY);
				}
				catch (Exception ex)
				{
					PushbuttonPub.log.Err(null, "Error Handling Quality", ex);
				}

				// ************ Print Worksheet ************

				// Print Comments
				try
				{
					int commentSettings = m_pageSetup.GetInt(PRINT_COMMENTS);
					// Maps Excel's location values to combo order: none to 0, end of sheet to 1,
					// in place to 2. Unknown values and failures show index 0.
					switch (commentSettings)
					{
						case COMMENTS_NONE:
							comboBoxComments.SelectedIndex = 0;
							break;
						case COMMENTS_ENDOFSHEET:

							comboBoxComments.SelectedIndex = 1;
							break;
						case COMMENTS_DISPLAYED:
							comboBoxComments.SelectedIndex = 2;
							break;
						default:
							comboBoxComments.SelectedIndex = 0;
							break;

					}
				}
				catch (Exception ex)
				{
					comboBoxComments.SelectedIndex = 0;
					PushbuttonPub.log.Err(null, "Error Handling Print Comments", ex);
				}

				// Print CellErrors
				try
				{
					int cellErrors = m_pageSetup.GetInt(PRINT_CELL_ERRORS);

					// Displayed, Blank, Dash and NA map to indices 0 to 3; any other value shows
					// index 0.
					switch (cellErrors)
					{
						case CELL_ERRORS_DISPLAYED:
							comboBoxCellErrorsAs.SelectedIndex = 0;
							break;
						case CELL_ERRORS_BLANK:
							comboBoxCellErrorsAs.SelectedIndex = 1;
							break;
						case CELL_ERRORS_DASH:
							comboBoxCellErrorsAs.SelectedIndex = 2;
							break;
						case CELL_ERRORS_NA:
							comboBoxCellErrorsAs.SelectedIndex = 3;
							break;
						default:
							comboBoxCellErrorsAs.SelectedIndex = 0;
							break;
					}
				}
				catch (Exception ex)
				{
					comboBoxCellErrorsAs.SelectedIndex = 0;
					PushbuttonPub.log.Err(null, "Error Handling Print Cell Errors", ex);
				}

				// Print Gridlines
				try
				{
					checkBoxGridlines.Checked = m_pageSetup.GetBool(PRINT_GRIDLINES);
				}
				catch (Exception ex)
				{
					PushbuttonPub.log.Err(null, "Error Handling Gridlines", ex);
				}

				// Print Scale
                try
                {
                    // Both the zoom and the fit-to values are loaded whatever USE_ZOOM says, so
                    // switching the radio button shows the stored numbers for either mode.
                    numericUpDownAdjustTo.Value = m_pageSetup.GetInt(ZOOM);
                    numericUpDownFitToPagesTall.Value = m_pageSetup.GetInt(FIT_TO_PAGES_TALL);
                    numericUpDownFitToPagesWide.Value = m_pageSetup.GetInt(FIT_TO_PAGES_WIDE);

                    if (m_pageSetup.GetBool(USE_ZOOM))
                    {
                        radioButtonAdjustTo.Checked = true;
                    }
                    else
                    {
                        radioButtonFitTo.Checked = true;
                    }
                }
                catch (Exception ex)
                {
                    PushbuttonPub.log.Err(null, "Error Handling Scale", ex);
                }

				// ************ Paper Size ************
				try
				{
					// Rebuilds the paper list on every call: "Default" first, then only Media
					// entries whose Display flag is set. Each SelectedIndex change fires
					// ControlPaperSizes.
					comboBoxPaperSize.Items.Clear();
					comboBoxPaperSize.Items.Add("Default");
					foreach (Media media in m_medias)
					{
						if (media.Display)
							comboBoxPaperSize.Items.Add(media);
					}
					comboBoxPaperSize.SelectedIndex = 0;

					int plotSizeType = m_pageSetup.GetInt(PLOT_SIZE_TYPE);
					// Type 1 matches MEDIA_NAME against items from index 1 and leaves index 0 when
					// nothing matches. Type 2 selects index 1 and fills the text boxes from stored
					// points, but ControlPaperSizes at the end rewrites them from that Media's own
					// size.
					switch (plotSizeType)
					{
						case 0: // Default, do nothing
							comboBoxPaperSize.SelectedIndex = 0;
							break;
						case 1:
							string mediaName = m_pageSetup.GetString(MEDIA_NAME);
							for (int i = 1; i < comboBoxPaperSize.Items.Count; i++)
							{
								if (mediaName == ((Media)comboBoxPaperSize.Items[i]).MediaName)
								{
									comboBoxPaperSize.SelectedIndex = i;
									break;
								}
							}
							break;
						case 2:
							comboBoxPaperSize.SelectedIndex = 1;
							textBoxWidth.Text = (m_pageSetup.GetDouble(PAPER_WIDTH) / 72.0).ToString();
							m_oPlugin.OnTextFormat(textBoxWidth);
							textBoxHeight.Text = (m_pageSetup.GetDouble(PAPER_HEIGHT) / 72.0).ToString();
							m_oPlugin.OnTextFormat(textBoxHeight);
							break;
					}

					// Ensures a selection exists before ControlPaperSizes casts the selected item.
					if (comboBoxPaperSize.SelectedItem == null)
						comboBoxPaperSize.SelectedItem = comboBoxPaperSize.Items[0];

					int paperOrientation = m_pageSetup.GetInt(PAGE_ORIENTATION);
					if (paperOrientation == ORIENTATION_LANDSCAPE)
					{
						radioButtonLandscape.Checked = true;
					}
					else
					{
						radioButtonPortrait.Checked = true;
					}

				}
				catch (Exception ex)
				{
					PushbuttonPub.log.Err(null, "Error Handling PaperSize", ex);
				}


				// The order matters. ControlPageSetup enables every top-level control, and
				// ControlPaperSizes then disables the size boxes and, for Default, the orientation
				// buttons; run the other way round, those would be re-enabled.
				ControlPageSetup();
				ControlPaperSizes();
			}
			catch (Exception ex)
			{
				PushbuttonPub.log.Err(null, null, ex);
			}
			finally
			{
				PushbuttonPub.log.End();
			}
		}

		/// <summary>
		/// The native default is read-only, Custom is editable, and a global entry is editable only
		/// when the user may manage globals. Only top-level controls are switched, and a disabled
		/// group box disables its children.
		/// </summary>
		private void ControlPageSetup()
		{
			bool isValid = false;
			switch (comboBoxPageSetup.SelectedIndex)
			{
				case 0:
					isValid = false;
					break;
				case 1:
					isValid = true;
					break;
				default:
					isValid = m_userManage;
					break;
			}

			foreach (System.Windows.Forms.Control control in Controls)
			{
				control.Visible = true;
				control.Enabled = isValid;
			}
			// The selector itself always stays usable so the user can leave a read-only entry.
			comboBoxPageSetup.Enabled = true;
			buttonManage.Enabled = m_userManage;

			if (isValid)
			{
				// The title is only set here when editing is allowed and is never reset.
				groupBoxWorkseetScale.Text = TabExcelPageSetup.Properties.Resources.Page_Scale;
			}
		}

		/// <summary>
		/// Index 0 ("Default") clears and disables the size boxes and orientation buttons. Any
		/// Media entry shows its size and enables orientation.
		/// </summary>
		private void ControlPaperSizes()
		{
			if (comboBoxPaperSize.SelectedIndex == -1)
				comboBoxPaperSize.SelectedIndex = 0;

			if (comboBoxPaperSize.SelectedIndex == 0)
			{
				radioButtonPortrait.Enabled = false;
				radioButtonLandscape.Enabled = false;
				textBoxWidth.Text = "";
				textBoxHeight.Text = "";
				textBoxWidth.Enabled = false;
				textBoxHeight.Enabled = false;
				return;
			}

			radioButtonPortrait.Enabled = true;
			radioButtonLandscape.Enabled = true;

			// Orientation is reread from the stored page setup, not from the current buttons, so
			// changing paper size resets any unsaved orientation choice.
			int paperOrientation = m_pageSetup.GetInt(PAGE_ORIENTATION);
			if (paperOrientation == ORIENTATION_LANDSCAPE)
			{
				radioButtonLandscape.Checked = true;
			}
			else
			{
				radioButtonPortrait.Checked = true;
			}

			// Media sizes are shown as stored on the Media. SavePageSetupSelection multiplies the
			// same values by 72 to store PAPER_WIDTH and PAPER_HEIGHT.
			textBoxWidth.Text = ((Media)comboBoxPaperSize.SelectedItem).Width.ToString();
			m_oPlugin.OnTextFormat(textBoxWidth);

			textBoxHeight.Text = ((Media)comboBoxPaperSize.SelectedItem).Height.ToString();
			m_oPlugin.OnTextFormat(textBoxHeight);

			textBoxWidth.Enabled = false;
			textBoxHeight.Enabled = false;
		}

		#endregion

		#region Saving Methods
		/// <summary>
		/// The native default stores only the selection and returns, leaving every other key
		/// unchanged. Custom and global entries write all values, and a global entry also records
		/// its name for LoadSettings to match.
		/// </summary>
		private void SavePageSetupSelection()
		{
			switch (comboBoxPageSetup.SelectedIndex)
			{
				case 0:
					m_pageSetup.Set(USE_PAGE_SETUP, PAGE_SETUP_MIRILIX_DEFAULT);
					return;
				case 1:
					m_pageSetup.Set(USE_PAGE_SETUP, PAGE_SETUP_MIRILIX_LOCAL);
					break;
				default:
					m_pageSetup.Set(USE_PAGE_SETUP, PAGE_SETUP_MIRILIX_GLOBAL);
					m_pageSetup.Set("GlobalPageSetupSelected", ((PageSetupListItem)comboBoxPageSetup.SelectedItem).Name);
					break;
			}

			// Store the Margins
			m_pageSetup.Set(PAPER_MARGIN_BOTTOM, decimal.ToDouble(numericUpDownMarginsBottom.Value) * 72);
			// Inches to points: 0.75 in a margin box is stored as 54.
			m_pageSetup.Set(PAPER_MARGIN_TOP, decimal.ToDouble(numericUpDownMarginsTop.Value) * 72);
			m_pageSetup.Set(PAPER_MARGIN_RIGHT, decimal.ToDouble(numericUpDownMarginsRight.Value) * 72);
			m_pageSetup.Set(PAPER_MARGIN_LEFT, decimal.ToDouble(numericUpDownMarginsLeft.Value) * 72);
			m_pageSetup.Set(PAPER_MARGIN_HEADER, decimal.ToDouble(numericUpDownMarginsHeader.Value) * 72);
			m_pageSetup.Set(PAPER_MARGIN_FOOTER, decimal.ToDouble(numericUpDownMarginsFooter.Value) * 72);
			if (checkBoxUseStandardMargins.Checked)
			{
				// Flags are written as the strings "1" and "0", while HandleSettings reads them
				// back with GetBool.
				m_pageSetup.Set(USE_STANDARD_MARGINS, "1");
			}
			else
			{
				m_pageSetup.Set(USE_STANDARD_MARGINS, "0");
			}

			// Store Layout
			if (radioButtonAdjustTo.Checked)
			{
				m_pageSetup.Set(USE_ZOOM, "1");
			}
			else
			{
				m_pageSetup.Set(USE_ZOOM, "0");
			}
			// Stored as ints. The boxes here have no decimal places set, so no fraction is lost.
			m_pageSetup.Set(ZOOM, decimal.ToInt32(numericUpDownAdjustTo.Value));
			m_pageSetup.Set(FIT_TO_PAGES_TALL, decimal.ToInt32(numericUpDownFitToPagesTall.Value));
			m_pageSetup.Set(FIT_TO_PAGES_WIDE, decimal.ToInt32(numericUpDownFitToPagesWide.Value));

			//Store Color
			if (radioButtonBlackAndWhite.Checked)
			{
				m_pageSetup.Set(DRAWING_COLOR, "1");
			}
			else
			{
				m_pageSetup.Set(DRAWING_COLOR, "0");
			}

			if (checkBoxDraftQuality.Checked)
			{
				m_pageSetup.Set(DRAFT_QUALITY, "1");
			}
			else
			{
				m_pageSetup.Set(DRAFT_QUALITY, "0");
			}

			// Store Sheet options
			switch (comboBoxCellErrorsAs.SelectedIndex)
			{
				// A SelectedIndex of -1 (no selection) falls to the default and stores Displayed.
				case 0:
					m_pageSetup.Set(PRINT_CELL_ERRORS, CELL_ERRORS_DISPLAYED);
					break;
				case 1:
					m_pageSetup.Set(PRINT_CELL_ERRORS, CELL_ERRORS_BLANK);
					break;
				case 2:
					m_pageSetup.Set(PRINT_CELL_ERRORS, CELL_ERRORS_DASH);
					break;
				case 3:
					m_pageSetup.Set(PRINT_CELL_ERRORS, CELL_ERRORS_NA);
					break;
				default:
					m_pageSetup.Set(PRINT_CELL_ERRORS, CELL_ERRORS_DISPLAYED);
					break;
			}

			// Writes the same index-to-value mapping that HandleSettings reads.
			switch (comboBoxComments.SelectedIndex)
			{
				case 0:
					m_pageSetup.Set(PRINT_COMMENTS, COMMENTS_NONE);
					break;
				case 1:
					m_pageSetup.Set(PRINT_COMMENTS, COMMENTS_ENDOFSHEET);
					break;
				case 2:
					m_pageSetup.Set(PRINT_COMMENTS, COMMENTS_DISPLAYED);
					break;
				default:
					m_pageSetup.Set(PRINT_COMMENTS, COMMENTS_NONE);
					break;
			}

			if (checkBoxGridlines.Checked)
			{
				m_pageSetup.Set(PRINT_GRIDLINES, "1");
			}
			else
			{
				m_pageSetup.Set(PRINT_GRIDLINES, "0");
			}

			// Only 0 (Default) or 1 (a named media) is ever written; type 2, which HandleSettings
			// can read, is never produced here.
			int paperSizeType = 0;
			if (comboBoxPaperSize.SelectedIndex == 0)
			{
				paperSizeType = 0;
			}
			else
			{
				paperSizeType = 1;
			}

			m_pageSetup.Set(PLOT_SIZE_TYPE, paperSizeType);

			switch (paperSizeType)
			{
				case 0: // Do Nothing
					break;
				case 1: // Standard Size

					// Media size times 72: for example, a width of 8.5 is stored as 612.
					Media mediaSelected = (Media)comboBoxPaperSize.SelectedItem;
					m_pageSetup.Set(MEDIA_NAME, mediaSelected.MediaName);
					m_pageSetup.Set(PAPER_HEIGHT, mediaSelected.Height * 72);
					m_pageSetup.Set(PAPER_WIDTH, mediaSelected.Width * 72);

					// Orientation is written only when a media is chosen; with Default the
					// previous value stays.
					if (radioButtonPortrait.Checked)
					{
						m_pageSetup.Set(PAGE_ORIENTATION, ORIENTATION_PORTRAIT);
					}
					else
					{
						m_pageSetup.Set(PAGE_ORIENTATION, ORIENTATION_LANDSCAPE);
					}
					break;
			}
		}

		/// <summary>
		/// On Enter, hands the sending control to the plugin's OnTextFormat to reformat its text.
		/// </summary>
		private void OnKeyPressedPaperSizes(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				m_oPlugin.OnTextFormat(sender);
			}
		}

		/// <summary>
		/// Opens the page setup manager for the active document. After OK, it rebuilds the combo
		/// and tries to keep the user's choice. Dispose is reached only if nothing above it throws.
		/// </summary>
		private void OnClickButtonManage(object sender, EventArgs e)
		{
			try
			{
				PageSetupManagementForm pageSetupManager = new PageSetupManagementForm(m_oPlugin.GetActiveDoc());
				
				if (pageSetupManager.ShowDialog(this) == DialogResult.OK)
				{
					// Save the status of the current selection
					m_ignoreEvents = true;
					// The selected item's display text and the default name are captured before
					// LoadPageSetupSelection clears the items. Matching afterwards is by ToString
					// text.
					string selected = comboBoxPageSetup.SelectedItem.ToString();

					string defaultSelection = m_pageSetup.DefaultPageSetup;

					LoadPageSetupSelection();

					bool found = false;
					// Attempt to find and re-select the originally selected page setup.
					foreach (PageSetupListItem item in comboBoxPageSetup.Items)
					{
						if (item.ToString() == selected)
						{
							comboBoxPageSetup.SelectedItem = item;
							found = true;
							break;
						}
					}

					m_ignoreEvents = false;
					// Events are back on here, so falling back to index 0 fires
					// OnSelectIndexChangedPageSetup and reinitializes the page setup.
					if (!found)
						comboBoxPageSetup.SelectedIndex = 0;

					// If the original was not reselected, go back to the
					// default page setup if it is available, otherwise
					// go to the native default.
					PageSetupListItem defaultItem = null;
					// Scans again, reselecting the original entry if present and remembering the
					// entry named DefaultPageSetup. If the original is gone, that default is used,
					// else index 0.
					foreach (PageSetupListItem item in comboBoxPageSetup.Items)
					{
						string name = item.ToString();

						if (name == selected)
						{
							comboBoxPageSetup.SelectedItem = item;
							found = true;
							break;
						}
						else if (name == defaultSelection)
						{
							defaultItem = item;
						}
					}

					m_ignoreEvents = false;
					if (!found)
					{
						if (defaultItem != null)
							comboBoxPageSetup.SelectedItem = defaultItem;
						else
							comboBoxPageSetup.SelectedIndex = 0;
					}

				}
				pageSetupManager.Dispose();
			}
			catch (System.Exception ex)
			{
				PushbuttonPub.log.Err("Tab.ExcelPageSetupTab.buttonManage_Click()", null, ex);
			}
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Set by LoadSettings and read by every handler and by the saving code; it holds the live
		/// values being edited.
		/// </summary>
		private Mirilix.SDK.APageSetup m_pageSetup;
		/// <summary>
		/// Media list taken from the page setup's MEDIAS entry; each element is cast to Media when
		/// the paper list is built.
		/// </summary>
		private ArrayList m_medias;
		/// <summary>
		/// True while code changes the page-setup combo, so OnSelectIndexChangedPageSetup returns
		/// at once.
		/// </summary>
		private bool m_ignoreEvents;
		/// <summary>
		/// Whether the user may write global setups; it controls the Manage button and whether
		/// global entries are editable.
		/// </summary>
		private bool m_userManage;
		#endregion

	}
}
