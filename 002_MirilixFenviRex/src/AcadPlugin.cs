/*
 * Connects a document-conversion add-in to a running AutoCAD session and turns the active drawing
 * into an output file, PDF by default. Initialize resets the settings, keeps the host application
 * and subscribes to its new, open and save events and to the add-in's own save-as events.
 * ConvertToPDF validates the active document, builds a target path from settings, picks layouts or
 * views, plots them into a PubDoc and saves it, then restores the active layout and a drawing
 * variable. Registry helpers keep per-version settings, and AcadSetPrefs and AcadResetPrefs switch
 * the host's printer configuration folder and put it back. Batch mode and DWF output change which
 * documents, variables and printer files are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Mirilix.Interop.acad15;
using Mirilix.SDK;
using Mirilix.Utilities;
using Mirilix.Utilities.Brand;
using Mirilix.Utilities.GUI;
using Microsoft.Win32;


#region AutoCAD Plugin
namespace Mirilix.FenviRex
{
    public class AcadPlugin : APlugin
    {
        /// <summary>
        /// Prefix joined with a method name to label log entries, as in
        /// "FenviRex.AcadPlugin.OnDocNewX".
        /// </summary>
        private const string CLASS_NAME = "FenviRex.AcadPlugin.";
		/// <summary>
		/// Opened under LocalMachine for the help file, install folder and settings folder, and
		/// under CurrentUser for PC3Path and the per-version values written by SetCurVerSetting.
		/// </summary>
		public const string APP_REG_KEY = @"Software\Mirilix Software\Pushbutton PDF\AutoCAD";
		public const string PBPDF_REG_KEY = @"Software\Mirilix Software\Pushbutton PDF";

        private const string KEY_ACADLSPASDOC = "acadlspasdoc";
        private const string KEY_PLQUIET = "PLQUIET";

        /// <summary>
        /// Null until Initialize runs, and set back to null by InitializeNoApp; the registry,
        /// printer and batch helpers dereference it without a null check.
        /// </summary>
        private AcadApplication m_oAcadApp = null; // the AutoCAD application
        /// <summary>
        /// Holds the drawing variable's value from before the add-in set it to 0. -1 means no value
        /// was captured, and ResetVar then leaves the variable alone. ConvertToPDF and
        /// SetBatchEnabled both write this field.
        /// </summary>
        private short m_iAcadLsPasDocOld;
        /// <summary>
        /// Value of the quiet-plot variable captured by SetBatchEnabled and written back by
        /// ResetBatchEnabled.
        /// </summary>
        private short m_iPlotQuiet;

        private bool m_bEnableDWF;  // for converting to DWF. The plugin will not recieve any OnDWF event so we need to setup DWF in the ConvertToPDF section.
        private bool m_bIsChild;

        /// <summary>
        /// Static, so every AcadPlugin instance shares it, and each new instance's constructor
        /// replaces it.
        /// </summary>
        private static BBMsgBox bbMsgBox;
        /// <summary>
        /// The owner window is this.Hwnd, which ConvertToPDF sets to its caller's window before any
        /// dialog can appear.
        /// </summary>
        public DialogResult MsgBox(string pErrorId) { return bbMsgBox.MsgBox(new WinWrapper(this.Hwnd), pErrorId, ""); }
        public DialogResult MsgBox(string pErrorId, string pParam) { return bbMsgBox.MsgBox(new WinWrapper(this.Hwnd), pErrorId, pParam); }

        public AcadPlugin(int[] pProductCodes) : base(pProductCodes)
        {
            // Starts with no DWF request, so a conversion uses the PDF or PostScript printer files
            // until a ".dwf" save-as target turns the flag on.
            m_bIsChild = false;
            m_bEnableDWF = false;

            // -1 keeps ResetVar from writing the variable before SetVar has saved a real value.
            m_iAcadLsPasDocOld = -1;

            // Initialize the log
            PushbuttonPub.log.Open("PbPdfAcad.log", "AutoCAD 15 v" + PushbuttonPub.GetVersion() + " dll:" + Version(), PushbuttonPub.GetSerialNumber(base.ProductCodes));

            // The log is opened before this line, so the message box object can be handed the open
            // log. The help file comes from the LocalMachine registry.
            bbMsgBox = new BBMsgBox("Mirilix.FenviRex.Properties.Resources", Assembly.GetExecutingAssembly(), GetHelpFile(), PushbuttonPub.APP_NAME, PushbuttonPub.log);
        }

        /// <summary>
        /// Read-only view of m_bIsChild, which the constructor sets to false.
        /// </summary>
        internal bool IsChildApp
        {
            get { return m_bIsChild; }
        }



        /// <summary>
        /// Each entry uses the "description|pattern" form that file dialog filters expect.
        /// </summary>
        public override ArrayList SupportedFileTypes
        {
            get
            {
                ArrayList oSupported = new ArrayList();
                oSupported.Add("AutoCAD Drawing (*.dwg)|*.dwg");
                return oSupported;
            }
        }

        /// <summary>
        /// Lower-case and with a leading dot, the form Path.GetExtension returns, so callers can
        /// compare against it directly.
        /// </summary>
        public override ArrayList SupportedFileExtensions
        {
            get
            {
                ArrayList oSupported = new ArrayList();
                oSupported.Add(".dwg");
                return oSupported;
            }
        }

        /// <summary>
        /// Choices a batch run may offer for what to plot in each drawing.
        /// </summary>
        public override ArrayList BatchSupportedWhatToPlot
        {
            get
            {
                ArrayList oSupported = new ArrayList();
                oSupported.Add("*CURRENT TAB*");
                oSupported.Add("*LAST ACTIVE LAYOUT*"); 
                oSupported.Add("MODEL");
                oSupported.Add("Model and Layouts");
                oSupported.Add("Model and Layouts by Name");
                oSupported.Add("All Layouts");
                oSupported.Add("All Layouts by Name");
                oSupported.Add("All Model Views");
                oSupported.Add("All Views by Name");
                return oSupported;
            }
        }

        public override void OnTextFormat(object sender)
        {
            // The sender must be a PushbuttonTextBox. Any other type throws here, outside the try,
            // and reaches the caller.
            PushbuttonTextBox oPbTextBox = (PushbuttonTextBox)sender;

            try
            {
                // Reformatting the parsed value normalises the text under the current culture
                // before the Units formatter runs, for example "1.50" becomes "1.5".
                double dVal = double.Parse(oPbTextBox.Text);
                oPbTextBox.Text = dVal.ToString();

                // FormatTextBox takes a TextBox by ref, so the derived box goes through a local of
                // the base type. The formatter works on the same control object.
                TextBox oTextBox = oPbTextBox;
                ((Units)oPbTextBox.Attachment).FormatTextBox(ref oTextBox);
                // Data is parsed again from the formatted text, so it matches what the user now
                // sees.
                oPbTextBox.Data = double.Parse(oPbTextBox.Text);
            }
            catch (Exception)
            {
                // Any failure resets both text and value to zero. This covers text that is not a
                // number, an Attachment that is not Units, and formatted text that cannot be
                // parsed back.
                oPbTextBox.Text = "0";
                oPbTextBox.Data = 0.0;
            }
        }

        public override string PageDescriptor { get { return "Layout"; } }

        /// <summary>
        /// Handler for the host's new-drawing event. It passes the active document's name to the
        /// shared open handling, so new and opened drawings are set up the same way. Errors are
        /// only logged, so the host event never sees an exception.
        /// </summary>
        internal void OnDocNewX()
        {
            try
            {
                // GetActiveDoc also registers the drawing in m_oNativeDocs if it is not tracked
                // yet.
                ANativeDoc oActiveDoc = this.GetActiveDoc();

                this.OnDocOpenStub(oActiveDoc.FullName);
            }
            catch (Exception e)
            {
                PushbuttonPub.log.Err(CLASS_NAME + "OnDocNewX", null, e);
            }
        }

        /// <summary>
        /// Handler for the host's end-of-open event. It runs the open handling only when the opened
        /// file is the active document.
        /// </summary>
        internal void OnDocOpenX(string pFileName)
        {
            try
            {
                ANativeDoc oActiveDoc = this.GetActiveDoc();

                // The comparison ignores case because the same Windows path may be given in
                // different case, for example "C:\Dwg\A.DWG" and "c:\dwg\a.dwg".
                if (oActiveDoc.FullName.ToLower() == pFileName.ToLower())
                {
                    this.OnDocOpenStub(pFileName);
                }
            }
            catch (Exception e)
            {
                PushbuttonPub.log.Err(CLASS_NAME + "OnDocOpenX", null, e);
            }
        }

        /// <summary>
        /// Handler for the host's begin-save event. It passes the file name straight on, with no
        /// try/catch, unlike the new and open handlers.
        /// </summary>
        internal void OnDocBeginSave(string FileName)
        {
            this.OnDocSaveStub(FileName);
        }

        /// <summary>
        /// The extension of the save-as target decides whether the next conversion uses the DWF
        /// printer files. GetMirilixPrinter and CopyPMPFiles both read this flag.
        /// </summary>
        private void AcadPlugin_OnSaveAsBegin(string FileName)
        {
            // For converting to DWF. The plugin will not recieve any OnDWF event so we need to setup DWF in the ConvertToPDF section.
            if (Path.GetExtension(FileName).ToLower() == ".dwf")
            {
                m_bEnableDWF = true;
            }
            else
            {
                m_bEnableDWF = false;
            }
        }

        /// <summary>
        /// Clears the DWF request once a save-as has finished, so a later conversion falls back to
        /// the PDF printer files.
        /// </summary>
        private void AcadPlugin_OnSaveAsEnd(string pFileName)
        {
            m_bEnableDWF = false;
        }

        /// <summary>
        /// Lets other classes ask whether the current conversion targets DWF.
        /// </summary>
        internal bool DWFEnabled { get { return m_bEnableDWF; } }

        /// <summary>
        /// The host hands its application in: the add-in keeps it, creates its settings and
        /// follows the host's document events and its own save-as events.
        /// </summary>
        public override void Initialize(object pApp)
        {
            // InitializeNoApp runs first because it sets m_oAcadApp to null and clears the
            // document list. The application handed in is stored only after that, or it would be
            // wiped out.
            InitializeNoApp();
            base.Initialize(pApp);
            // The cast fails with an exception if the host object is not an AcadApplication, and
            // then no events are subscribed.
            m_oAcadApp = (AcadApplication)pApp;
            // These subscriptions are not removed in the code shown. Calling Initialize twice on
            // the same application object adds each handler a second time.
            m_oAcadApp.NewDrawing += OnDocNewX;
            m_oAcadApp.EndOpen += OnDocOpenX;
            m_oAcadApp.BeginSave += OnDocBeginSave;
            OnSaveAsBegin += AcadPlugin_OnSaveAsBegin;
            OnSaveAsEnd += AcadPlugin_OnSaveAsEnd;
        }

        /// <summary>
        /// Prepares the plugin with no host attached. It creates fresh conversion settings, drops
        /// the application reference and forgets every tracked document.
        /// </summary>
        public override bool InitializeNoApp()
        {
            bool bRtn = true;

            try
            {
                PushbuttonPub.log.Begin(CLASS_NAME + "InitializeNoApp()");

                // Replaces any earlier settings object, so values changed in memory but not saved
                // are lost.
                m_oGlobalConversionSettings = new AcadConversionSettings();
                m_oAcadApp = null;
                m_oNativeDocs.Clear();
            }
            finally
            {
                PushbuttonPub.log.End(bRtn.ToString());
            }

            // Returns true in every case. An exception from the settings constructor goes to the
            // caller once the log entry is closed.
            return true;
        }

        /// <summary>
        /// Short form used when no output folder or XML writer is given. Whether the save dialog
        /// appears depends on the PromptForFileName setting.
        /// </summary>
        public override bool ConvertToPDF(IntPtr pHwnd)
        {
            bool bPrompt = m_oGlobalConversionSettings.GetBool("PromptForFileName");
            return ConvertToPDF(pHwnd, null, null, bPrompt);
        }

        /// <summary>
        /// Default Conversion Function
        /// </summary>
        /// <param name="pHwnd">Parent Window</param>
        /// <returns>Success or Failure</returns>
        public override bool ConvertToPDF(IntPtr pHwnd, XmlTextWriter pXw, string pOutputPath, bool pPromtFileName)
        {
            // bRtn turns true only after SaveAs reports success. Every early return and every
            // exception gives false. The finally block always clears the DWF flag and writes back
            // the saved drawing variable when a document was reached.
            bool bRtn = false;
            AcadDocument oAcadDoc = null;

            try
            {
                PushbuttonPub.log.Log("", "");
                PushbuttonPub.log.Begin(CLASS_NAME + "ConvertToPDF");

                // Confirm or Show Registration Dialog
                if (PushbuttonPub.ShowRegister(pHwnd, ProductCodes, false))
                {
                    PushbuttonPub.log.Log(null, "------------------------------");
                    PushbuttonPub.log.Log(null, "-- Begin PDF Creation       --");
                    PushbuttonPub.log.Log(null, "------------------------------");

                    // Kept on the instance so that MsgBox calls made later, including from other
                    // methods, have a parent window.
                    Hwnd = pHwnd;

                    // Checks the host application, active document and active layout, and returns
                    // false when AutoCAD is not running or has no drawing. The method then returns
                    // false without a message.
                    if (ValidateActiveDoc()) // Autocad may not be launched
                    {
                        // The cast assumes CreateNativeDoc made the tracked object, which in this
                        // class always gives an AcadNativeDoc.
                        AcadNativeDoc activeDoc = (AcadNativeDoc)this.GetActiveDoc();

                        // Acad is a SDI focused application insofar that we may have a situation where the 
                        // user is changing from a SDI to MDI or visa versa(not likely) use the current DOC.

                        oAcadDoc = activeDoc.AcadDoc;

                        // The variable is set to 0 for the length of the conversion. The previous
                        // value is kept in m_iAcadLsPasDocOld and restored by ResetVar on every
                        // exit, after the regen below when the plot ran.
                        SetVar(oAcadDoc, KEY_ACADLSPASDOC, 0, ref m_iAcadLsPasDocOld);

                        // Open a DocServices
                        PubDoc oPubDoc = new PubDoc();

                        // WhatToPlot 2 means "all views". A drawing with no named views would give
                        // an empty plot list, so the user is told and the conversion stops here.
                        if ( m_oGlobalConversionSettings.GetInt("WhatToPlot") == 2 && oAcadDoc.Views.Count == 0)
                        {

                            PushbuttonPub.log.Err(null, "Can not plot all views, Active Document view count is zero.", null);
                            MsgBox("MSG_ERR_PLOT_ALL_VIEWS_FAILED");
                            return false;
                        }

                        // An empty or missing DefaultFileType falls back to ".pdf". The value is
                        // used as the extension, so it must include the dot.
                        string exType = m_oGlobalConversionSettings.GetString("DefaultFileType");
                        if (exType == null || exType.Length == 0)
                        {
                            exType = ".pdf";
                        }

                        string sLayPostPend = "";
                        // The layout name is added only when plotting the current layout alone.
                        // For example, drawing "C:\p\a.dwg" on layout "L1" gives "C:\p\a-L1.pdf".
                        if (m_oGlobalConversionSettings.GetInt("WhatToPlot") == 0
                            && m_oGlobalConversionSettings.GetBool("AppendLayoutName"))
                        {
                            // Backslashes in the sheet name become underscores so the name cannot
                            // add folder levels to the path.
                            sLayPostPend = "-" + activeDoc.CurrentSheetName.Replace('\\', '_');
                        }

                        string sDocPath = activeDoc.FullName;
                            
                        // Default target: the drawing's folder and base name, plus the optional
                        // layout suffix and the extension.
                        string sDefPath =
                            Path.GetDirectoryName(sDocPath) + "\\" +
                            Path.GetFileNameWithoutExtension(sDocPath) + sLayPostPend + exType;

                        // Override Default Path if pOutPath was passed in
                        if (pOutputPath != null && pOutputPath.Length > 0)
                        {
                            // An explicit output folder replaces the drawing's folder but keeps
                            // the base name. "D:\out" with default "C:\p\a.pdf" gives
                            // "D:\out\a.pdf".
                            sDefPath = pOutputPath + "\\" + Path.GetFileNameWithoutExtension(sDefPath) + exType;
                        }
                        else // Default PDF Names to Last Folders If Set
                        {
                            // Used only when no output folder was passed. "1" uses the last folder
                            // a conversion saved to, "2" uses the projects folder, and any other
                            // value keeps the drawing's folder.
                            string sUseLastPdfFolder = m_oGlobalConversionSettings.GetString("UseLastPDFFolder");

                            switch (sUseLastPdfFolder)
                            {
                                // The saved folder replaces the directory only when it is not
                                // empty.
                                case "1":
                                    string sLastFolder = m_oGlobalConversionSettings.GetString("LastPDFFolder");
                                    if (sLastFolder.Length > 0){
                                        sDefPath = sLastFolder + "\\" + Path.GetFileNameWithoutExtension(sDefPath) + exType;
                                    }
                                    break;    
                                // Same replacement as case "1", but the folder comes from the
                                // ProjectsFolder setting.
                                case "2":
                                    string sDestFolder = m_oGlobalConversionSettings.GetString("ProjectsFolder");
                                    if (sDestFolder.Length > 0){
                                        sDefPath = sDestFolder + "\\" + Path.GetFileNameWithoutExtension(sDefPath) + exType;
                                    }
                                    break;
                                default:
                                    break;
                            }    

                        }                                                

                        // The save dialog gets this copy, and PlotLayoutToPubDoc gets a second
                        // copy of it, so neither changes the global job options.
                        JobOpts oJobOpts = this.m_oGlobalConversionSettings.GetJobOptsCopy();

                        // Empty name check. The save dialog branch also applies when the document
                        // name has no folder part, for example a drawing that has never been
                        // saved.
                        if (sDocPath == "") //This should never happen
                        {
                            PushbuttonPub.log.Err(null, "File name could not be found!", null);
                            return false;
                        }
                        else if (pPromtFileName || Path.GetDirectoryName(sDocPath).Length == 0) // Prompt for Save Name
                        {
                            // Prompt the user for save PDF name
                            sDefPath = oPubDoc.ShowSaveAs(new IntPtr(oAcadDoc.HWND), sDefPath, m_oGlobalConversionSettings.AppName, oJobOpts);

                            // these might have changed when user cancelled the dialog
                            m_oGlobalConversionSettings.Reload(); 
                        }
                        else // Save without Prompting
                        {
                            // Loops until the target can be written. If the file exists, it is
                            // opened with create and then deleted, and a failure shows the access
                            // error. Retry tries again and Cancel ends the conversion with false.
                            while (true)
                            {
                                try
                                {
                                    if (System.IO.File.Exists(sDefPath))
                                    {
                                        // FileInfo.Create opens the file for writing and truncates
                                        // it. It throws while another program holds the file open.
                                        FileInfo f = new FileInfo(sDefPath);
                                        FileStream fs = f.Create();
                                        fs.Close();
                                        System.IO.File.Delete(sDefPath);
                                    }
                                    break;
                                }
                                catch (System.Exception ex)
                                {
                                    if (this.MsgBox("MSG_ERR_FILE_ACCESS_ERROR", sDefPath) == DialogResult.Cancel)
                                    {
                                        PushbuttonPub.log.Err(null, "File name was locked!", ex);
                                        return false;
                                    }
                                }
                            }
                        }

                        // A blank name here usually means the save dialog returned nothing.
                        if (sDefPath == "")
                        {
                            PushbuttonPub.log.Err(null, "File name was blank!", null);
                            return false;
                        }

                        // The final target path is announced before any plotting starts.
                        this.OnSaveAsBeginStub(sDefPath);

                        PushbuttonPub.log.Log(null, "PLUGIN STARTING PDF FILE: " + sDefPath);

                        // Get Layouts to Plot
                        ArrayList oLayoutPlotList = GetPlotLayoutList(oAcadDoc);

                        // The active layout is saved because plotting may switch layouts. It is
                        // put back after a successful plot.
                        AcadLayout oCurLayout = oAcadDoc.ActiveLayout;

                        // True only for "all views". It tells PlotLayoutToPubDoc that the names in
                        // the list are views, not layouts.
                        bool bIsPlotAllViews = m_oGlobalConversionSettings.GetInt("WhatToPlot") == 2;

                        // Process the PDF
                        AddToPubDocResultEnu eRtn = activeDoc.PlotLayoutToPubDoc(
                            oPubDoc, (string[])oLayoutPlotList.ToArray(typeof(string)), oJobOpts.Copy(), false, bIsPlotAllViews, pXw, sDefPath);

                        // Any nonzero result from PlotLayoutToPubDoc is treated as a failure, and
                        // the regen further down is skipped.
                        if (eRtn != 0)
                        {
                            PushbuttonPub.log.Err(null, "PlotLayoutToPubDoc failed returning " + eRtn, null);
                            return false;
                        }

                        // Lets pending window messages run after plotting and before the layout is
                        // restored and the file saved.
                        Application.DoEvents();

                        // Layouts are compared by name, and the active layout is reassigned only
                        // when plotting left a different one active.
                        if (oAcadDoc.ActiveLayout.Name != oCurLayout.Name)
                        {
                            oAcadDoc.ActiveLayout = oCurLayout;
                        }

                        // When line merge is on, its blend mode and alpha are read, and the alpha
                        // string is parsed with PushbuttonPub.NFI. A parse failure is ignored.
                        if (m_oGlobalConversionSettings.GetBool("LineMergeOn"))
                        {
                            string sBlendMode = m_oGlobalConversionSettings.GetString("LineMergeBlendMode");
                            string sAlpha = m_oGlobalConversionSettings.GetString("LineMergeAlpha");
                                
                            try { double.Parse(sAlpha, PushbuttonPub.NFI); }
                            catch (Exception) { }
                        }

                        // Gives the PubDoc to the save-as notification before SaveAs writes the
                        // file.
                        this.OnSaveAsNotifyStub(oPubDoc);

                        // Saving ...
                        pbSaveAsResultEnu eSaveAsRtn = oPubDoc.SaveAs(new IntPtr(oAcadDoc.HWND), ProductCodes, sDefPath, m_oGlobalConversionSettings.AppName);

                        // Check SaveAs Return Values
                        if (eSaveAsRtn == pbSaveAsResultEnu.pbsrUserCanceled)
                        {
                            // no prompt
                        }
                        else if (eSaveAsRtn == pbSaveAsResultEnu.pbsrReaderNotInstalled)
                        {
                            // The message gets the target's extension, so the user sees which file
                            // type has no viewer.
                            PushbuttonPub.log.Err(null, "ERROR: READER NOT INSTALLED", null);
                            MsgBox("MSG_ERR_READER_NOT_INSTALLED", Path.GetExtension(sDefPath));
                        }
                        else if (eSaveAsRtn < 0)
                        {
                            // SaveAs results below zero are errors. The log records the numeric
                            // code, the enum name and the converter's own error text. Answering
                            // Yes in the dialog shows the log.
                            PushbuttonPub.log.Err(null, "ERROR SAVING PDF FILE: " + (int)eSaveAsRtn + " : " + eSaveAsRtn.ToString() + ", " + oPubDoc.ConverterErrorDescription, null);
                            if (MsgBox("MSG_ERR_UNKNOWN_ERROR", BrandManager.ErrorUnknown) == DialogResult.Yes)
                            {
                                PushbuttonPub.log.Show("");
                            }
                        }
                        else
                        {
                            // Only a successful save records its folder as LastPDFFolder. That is
                            // the folder that UseLastPDFFolder "1" reuses next time.
                            this.OnSaveAsEndStub(sDefPath);

                            // Save The PDF Folder in the Registry
                            m_oGlobalConversionSettings.SetString("LastPDFFolder", Path.GetDirectoryName(sDefPath));

                            PushbuttonPub.log.Log(null, "PDF FILE SAVED");
                            bRtn = true;
                        }

                        // We must regen to have the original page size restored.
                        oAcadDoc.Regen(AcRegenType.acAllViewports);

                        // Writes the changed settings back. This also runs when the save was
                        // cancelled or failed, once plotting itself has succeeded.
                        m_oGlobalConversionSettings.Update();
                    }

                }
    
            }
            catch (Exception oError)
            {
                // Any exception in the conversion is logged, shown to the user with the option to
                // open the log, and turned into false.
                PushbuttonPub.log.Err(null, null, oError);

                if (MsgBox("MSG_ERR_UNKNOWN_ERROR", BrandManager.ErrorUnknown) == DialogResult.Yes)
                {
                    PushbuttonPub.log.Show("");
                }
                return false;
            }
            finally
            {
                // The DWF request lasts for one conversion only, whatever the result.
                m_bEnableDWF = false;

                // Reset LSASDOC, SaveFidelity should no longer be a necessary evil.
                if (oAcadDoc != null)
                    ResetVar(oAcadDoc, KEY_ACADLSPASDOC, m_iAcadLsPasDocOld);

                PushbuttonPub.log.Log(null, "------------------------------");
                PushbuttonPub.log.Log(null, "-- End PDF Creation         --");
                PushbuttonPub.log.Log(null, "------------------------------");

                PushbuttonPub.log.End(null);

                PushbuttonPub.log.Log("", "");
            }

            return bRtn;
        }

        /// <summary>
        /// Returns this assembly's version, or "No Version" if it cannot be read.
        /// </summary>
        public override string Version()
        {
            string ver = "No Version";

            try
            {
                // Reads the executing assembly, so the value is the add-in's version and not the
                // host's.
                Assembly a = Assembly.GetExecutingAssembly();
                ver = a.GetName().Version.ToString();
            }
            catch (Exception) { }

            return ver;
        }

        /// <summary>
        /// Closes every tracked document without saving, then asks the host to quit. A failure
        /// while closing documents is logged and the host is still told to quit.
        /// </summary>
        public override void QuitApp()
        {
            try
            {
                PushbuttonPub.log.Begin(CLASS_NAME + "QuitApp");

                // Without a host application there is nothing to close.
                if (m_oAcadApp != null)
                {
                    try
                    {
                        // The loop runs over a copy, so removals from m_oNativeDocs while
                        // documents close cannot break the enumeration.
                        ArrayList tempArray = new ArrayList(m_oNativeDocs);
                        foreach (AcadNativeDoc oNativeDoc in tempArray) oNativeDoc.CloseDoc(false);
                    }
                    catch (System.Exception e)
                    {
                        PushbuttonPub.log.Err(null, null, e);
                    }

                    // Quit runs after all documents are closed with the false flag, so the host is
                    // not left asking about unsaved changes for them.
                    m_oAcadApp.Quit();
                }

            }
            catch (System.Exception oErr)
            {
                PushbuttonPub.log.Err(null, null, oErr);
            }
            finally
            {
                PushbuttonPub.log.End(null);
            }
        }

        /// <summary>
        /// Factory that the base class and GetActiveDoc use, so every tracked document is an
        /// AcadNativeDoc.
        /// </summary>
        protected override ANativeDoc CreateNativeDoc()
        {
            return new AcadNativeDoc(this);
        }

        /// <summary>
        /// Finds or creates the wrapper for the host's active drawing. A sub-active document set on
        /// the base class takes priority. Null is returned only when the host has no active
        /// drawing.
        /// </summary>
        public override ANativeDoc GetActiveDoc()
        {
            // When set, m_oSubActiveDoc is returned without checking the host at all.
            if (m_oSubActiveDoc != null) return m_oSubActiveDoc;
            ANativeDoc activeDoc = null;

            // m_oAcadApp must be set. Before Initialize this line throws.
            AcadDocument oDoc = m_oAcadApp.ActiveDocument;
            if (oDoc != null)
            {
                // Tracked documents are matched by the name AcadNativeDoc gives a drawing, not by
                // the COM object, so a new wrapper object for the same drawing reuses the entry.
                String docName = AcadNativeDoc.GetTheDocName(oDoc);
                activeDoc = GetDocByName(docName);
                if (activeDoc == null)
                {
                    // A wrapper left in InternalActiveAcadNativeDoc is used once and then cleared,
                    // so a second untracked drawing gets a fresh wrapper.
                    if (AcadNativeDoc.InternalActiveAcadNativeDoc != null)
                    {
                        activeDoc = AcadNativeDoc.InternalActiveAcadNativeDoc;
                        AcadNativeDoc.InternalActiveAcadNativeDoc = null;
                    }
                    else { activeDoc = CreateNativeDoc(); }
                    activeDoc.Initialize(oDoc);
                    // Inserted at index 0, so the newest tracked drawing comes first in
                    // m_oNativeDocs.
                    m_oNativeDocs.Insert(0, activeDoc);
                }
            }
            return activeDoc;
        }

        /// <summary>
        /// Returns "" when the LocalMachine key is missing, and null when the key exists but has no
        /// HelpFile value.
        /// </summary>
        public override string GetHelpFile()
        {
            string sHelp = "";

            RegistryKey rk = Registry.LocalMachine.OpenSubKey(APP_REG_KEY);
            if (rk != null)
            {
                sHelp = (string)rk.GetValue("HelpFile");
                rk.Close();
            }
            return sHelp;
        }

        /// <summary>
        /// Lists the full names of tracked drawings with unsaved changes. A drawing whose Saved
        /// flag cannot be read, for example one already closed in the host, is dropped from
        /// tracking.
        /// </summary>
        public override List<string> GetUnsavedFileList()
        {
            List<string> unsavedFiles = new List<string>();

            // Runs from the end of the list so that removing the current entry does not shift
            // entries that are still to be checked.
            for (int i = m_oNativeDocs.Count - 1; i >= 0; i--)
            {
                AcadNativeDoc doc = (m_oNativeDocs[i] as AcadNativeDoc);
                try
                {
                    // Documents come from the end of m_oNativeDocs backwards, so the most recently
                    // tracked drawing is listed last.
                    if (!doc.AcadDoc.Saved)
                    {
                        unsavedFiles.Add(doc.FullName);
                    }
                }
                catch
                {
                    m_oNativeDocs.Remove(doc);
                }
            }

            return unsavedFiles;
        }

        /// <summary>
        /// Prepares every tracked drawing for batch use and sets both drawing variables. It returns
        /// whether the host is in multi-document mode. In single-document mode the user may agree
        /// to switch modes. Any exception gives false.
        /// </summary>
        public override bool SetBatchEnabled ()
        {
            try
            {
                // Batch mode needs multi-document mode. The value is computed again further down
                // once the user may have changed it.
                m_bIsBatchEnabled = !(m_oAcadApp.Preferences.System.SingleDocumentMode);
                AcadNativeDoc oNativeDoc = (this.GetActiveDoc() as AcadNativeDoc);
                AcadDocument oDoc = oNativeDoc.AcadDoc;
                // The active drawing's name is published before the other documents are processed.
                PushbuttonPub.BatchCompatibilityActiveFile = oDoc.FullName;               

                // Runs backwards for the same reason as in GetUnsavedFileList. Drawings that fail
                // BatchEnable are dropped from tracking.
                for (int i = m_oNativeDocs.Count - 1; i >= 0; i--)
                {
                    AcadNativeDoc doc = (m_oNativeDocs[i] as AcadNativeDoc);
                    try { doc.BatchEnable(); }
                    catch
                    {
                        m_oNativeDocs.Remove(doc);
                    }
                }

                // The previous values go into the same fields that ResetBatchEnabled reads.
                // m_iAcadLsPasDocOld is also the field ConvertToPDF uses.
                SetVar(oDoc, KEY_ACADLSPASDOC, 0, ref m_iAcadLsPasDocOld);
                
                SetVar(oDoc, KEY_PLQUIET, 1, ref m_iPlotQuiet);
                
                // In single-document mode the user is asked first. Only OK tries the switch, and
                // any other answer leaves batch mode off.
                if (m_oAcadApp.Preferences.System.SingleDocumentMode == false)
                {
                    m_bIsBatchEnabled = true;
                }
                else if (MsgBox("MSG_ERR_SDI_PROBLEM") == DialogResult.OK)
                {
                    // An error while setting the preference is ignored. The next line reads the
                    // preference back, so the result reflects what the host actually did.
                    try { m_oAcadApp.Preferences.System.SingleDocumentMode = false; }
                    catch (Exception) { }
                    m_bIsBatchEnabled = !m_oAcadApp.Preferences.System.SingleDocumentMode;

                    if (m_oAcadApp.Preferences.System.SingleDocumentMode)
                    {
                        MsgBox("MSG_ERR_SDI_SWITCH_FAILED");
                    }
                }

                return m_bIsBatchEnabled;

            }
            catch (Exception e)
            {
                PushbuttonPub.log.Err(CLASS_NAME + "SetBatchEnabled", null, e);
            }

            // Reached only through the catch block, and reports batch mode as off.
            m_bIsBatchEnabled = false;
            return m_bIsBatchEnabled;
        }

        /// <summary>
        /// Undoes SetBatchEnabled. It clears the published active file, resets each tracked
        /// drawing, turns batch mode off and writes back both saved drawing variables. It returns
        /// true even when a step failed and was logged.
        /// </summary>
        public override bool ResetBatchEnabled ()
        {
            try
            {
                // Cleared first, so even if a later step throws, no stale active-file name stays
                // published.
                PushbuttonPub.BatchCompatibilityActiveFile = null;

                // Backward loop, so drawings that fail to reset can be dropped without skipping
                // others.
                for (int i = m_oNativeDocs.Count - 1; i >= 0; i--)
                {
                    AcadNativeDoc doc = (m_oNativeDocs[i] as AcadNativeDoc);
                    try { doc.ResetBatchEnable(); }
                    catch
                    {
                        m_oNativeDocs.Remove(doc);
                    }
                }                
                
                m_bIsBatchEnabled = false;

                AcadNativeDoc oNativeDoc = (AcadNativeDoc)this.GetActiveDoc();
                AcadDocument oDoc = oNativeDoc.AcadDoc;
                                        
                // The saved values are written to the drawing active now, which may not be the one
                // that was active when SetBatchEnabled ran.
                ResetVar(oDoc, KEY_ACADLSPASDOC, m_iAcadLsPasDocOld);
                
                ResetVar(oDoc, KEY_PLQUIET, m_iPlotQuiet);

            }
            catch (Exception e)
            {
                PushbuttonPub.log.Err(CLASS_NAME + "ResetBatchEnabled", null, e);
            }

            return true;
        }

        /// <summary>
        /// Stops tracking the given document. Removing one that is not in the list has no effect.
        /// </summary>
        internal void ReleaseDoc(AcadNativeDoc pDoc)
        {
            m_oNativeDocs.Remove(pDoc);
        }

        /// <summary>
        /// Returns true only when both application references are set and the host has an active
        /// drawing with an active layout. Any exception during the checks gives false.
        /// </summary>
        private bool ValidateActiveDoc()
        {
            bool bRtn = true;

            try
            {
                PushbuttonPub.log.Begin(CLASS_NAME + "ValidateActiveDoc()");

                // Perform some initial validation.
                if (m_oNativeApp == null || m_oAcadApp == null)
                {
                    // m_oNativeApp is checked along with m_oAcadApp. Either one being null means
                    // Initialize has not completed.
                    PushbuttonPub.log.Err(null, "VALIDATION ERROR: Could Not Validate AutoCAD ActiveX Application object.", null);
                    return false;
                }

                // This call may also start tracking the active drawing as a side effect.
                AcadNativeDoc oNativeDoc = (AcadNativeDoc)this.GetActiveDoc();
                if (oNativeDoc == null || oNativeDoc.AcadDoc == null)
                {
                    PushbuttonPub.log.Err(null, "VALIDATION ERROR: Could Not Validate AutoCAD ActiveX ActiveDrawing object.", null);
                    return false;
                }

                // Reading ActiveLayout can throw while the host is busy. The catch below turns
                // that into false.
                AcadLayout oLayout = oNativeDoc.AcadDoc.ActiveLayout;
                if (oLayout == null)
                {
                    PushbuttonPub.log.Err(null, "VALIDATION ERROR: Could Not Validate AutoCAD ActiveX ActiveLayout object.", null);
                    return false;
                }

            }
            catch (Exception oError)
            {
                // The log names the method as well, because here the failure is an exception and
                // not a failed check.
                PushbuttonPub.log.Err(CLASS_NAME + "ValidateActiveDoc()", null, oError);
                bRtn = false;
            }
            finally
            {
                PushbuttonPub.log.End(bRtn.ToString());
            }
            return bRtn;
        }

        /// <summary>
        /// Public form that accepts any tracked document. It returns null when the document is not
        /// an AcadNativeDoc and otherwise converts the list to a string array.
        /// </summary>
        public override string[] GetPlotLayoutList (ANativeDoc pNativeDoc)
        {
            AcadNativeDoc oNativeDoc = pNativeDoc as AcadNativeDoc;
            if (oNativeDoc != null)
            {
                return (string [])GetPlotLayoutList(oNativeDoc.AcadDoc).ToArray(typeof(string));
            }
            return null;
        }

        /// <summary>
        /// Builds the names to plot from the WhatToPlot setting. 0 gives the active layout, 1 gives
        /// layouts in tab order, and 2 gives every named view. Any other value gives an empty list.
        /// </summary>
        private ArrayList GetPlotLayoutList(AcadDocument pAcadDoc)
        {
            ArrayList oLayoutPlotList = new ArrayList();

            int iWhatToPlot = m_oGlobalConversionSettings.GetInt("WhatToPlot");
            if ( iWhatToPlot == 0)
            {
                oLayoutPlotList.Add(pAcadDoc.ActiveLayout.Name);
            }
            else if (iWhatToPlot == 1)
            {
                bool bIncludeModel = m_oGlobalConversionSettings.GetBool("IncludeModel");

                // Model space has tab order 0, so leaving it out shrinks the array by one and
                // shifts each index down. With Model(0), L1(1) and L2(2), including Model gives
                // [Model, L1, L2] and leaving it out gives [L1, L2].
                string[] plotLayouts = new String[pAcadDoc.Layouts.Count + (bIncludeModel?0:-1)];
                foreach (AcadLayout i in pAcadDoc.Layouts)
                {
                    int tabOrder = i.TabOrder;
                    // Model space (tab order 0) is skipped unless IncludeModel is set. Every other
                    // layout is placed at its tab order position.
                    if (tabOrder != 0 || bIncludeModel)
                    {
                        plotLayouts[tabOrder + (bIncludeModel ? 0 : -1)] = i.Name;
                    }
                }

                oLayoutPlotList.AddRange(plotLayouts);
            }
            else if (iWhatToPlot == 2)
            {
                //Add all views
                foreach (AcadView v in pAcadDoc.Views)
                {
                    // View names are added in the order the Views collection returns them.
                    oLayoutPlotList.Add(v.Name);
                }
            }

            return oLayoutPlotList;

        }

        /// <summary>
        /// Returns true when any folder in the host's semicolon-separated drivers path holds one of
        /// the three listed driver files. An empty entry in the path is checked as the
        /// root-relative name.
        /// </summary>
        internal bool VerifyPsPrinter()
        {
            char[] oOp = { ';' };
            string sPath = m_oAcadApp.Preferences.Files.DriversPath; // Path to the driver files

            // files that determine if this is not a DWF printer
            string[] folders = sPath.Split(oOp);
            // Stops at the first folder that has any of the files.
            foreach (String folder in folders)
            {
                if (File.Exists(folder + "\\ps6.hdi")
                    || File.Exists(folder + "\\ps7.hdi")
                    || File.Exists(folder + "\\ps8.hdi"))
                {
                    return true;
                }

            }

            return false;
        }

        // Get the current application version
        public double GetAutocadVersion()
        {
            // Parsed once and then served from the static cache, so every instance sees the first
            // value read in this process.
            if (cache_Version == -1.0)
            {
                string sVersion = m_oAcadApp.Version;
                System.Text.StringBuilder sbVersion = new StringBuilder();                

                PushbuttonPub.log.Log("FenviRex.AcadPlugin.GetAutocadVersion()", "AutoCAD Version Number : " + sVersion);

                // Keeps digits and turns only the first punctuation mark into the current
                // culture's decimal separator. Letters, spaces and later punctuation are dropped.
                // For example, "16.2s (LMS)" becomes "16.2".
                bool hasDecimal = true;
                foreach (char ch in sVersion)
                {
                    if (Char.IsDigit(ch))
                    {
                        sbVersion.Append(ch);
                    }
                    else if (Char.IsPunctuation(ch) && hasDecimal)
                    {
                        // Convert punctuation (i.e. '.' OR ',') to current system decimal
                        // Then append and prevent others from being appended
                        sbVersion.Append(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        hasDecimal = false;
                    }
                }

                try
                {
                    PushbuttonPub.log.Debug("FenviRex.AcadPlugin.GetAutocadVersion()", "Filter Version : " + sbVersion.ToString());
                    // Parsed with the current culture, which matches the separator inserted above.
                    cache_Version = Double.Parse(sbVersion.ToString());
                }
                catch (Exception e)
                {
                    PushbuttonPub.log.Err("FenviRex.AcadPlugin.GetAutocadVersion()", null, e);
                    // we can not find our funky AutoCAD version. lets just do 2000.
                    cache_Version = 15;
                }

                PushbuttonPub.log.Log("FenviRex.AcadPlugin.GetAutocadVersion()", "AutoCAD vCached Number : " + cache_Version.ToString());

            }

            return cache_Version;
        }

        /// <summary>
        /// Static cache for GetCurVerPath. It stays null until a lookup succeeds, so a failed
        /// lookup is tried again on the next call.
        /// </summary>
        private static string cache_GetCurVerPath = null;
        private static double cache_Version = -1.0;

        /// <summary>
        /// Builds "\A\B" from two registry "CurVer" values: A from the host's root key and B from
        /// the key named by A. The result is appended to registry paths. It returns null when the
        /// lookup fails before any success.
        /// </summary>
        private string GetCurVerPath()
        {
            try
            {
                if (cache_GetCurVerPath == null)
                {
                    string curver;
                    string product;
                    RegistryKey k;

                    // Only version 16.x (the integer part is 16) reads the CurrentUser hive. All
                    // other versions read LocalMachine.
                    if ((int)GetAutocadVersion() == 16)
                    {
                        // OpenSubKey returns null for a missing key. The next line then throws,
                        // and the catch logs it.
                        k = Registry.CurrentUser.OpenSubKey(@"Software\Autodesk\AutoCAD");
                        curver = (string)k.GetValue("CurVer");
                        k.Close();

                        k = Registry.CurrentUser.OpenSubKey(@"Software\Autodesk\AutoCAD\" + curver);
                        product = (string)k.GetValue("CurVer");
                        k.Close();
                    }
                    else
                    {
                        k = Registry.LocalMachine.OpenSubKey(@"Software\Autodesk\AutoCAD");
                        curver = (string)k.GetValue("CurVer");
                        k.Close();

                        k = Registry.LocalMachine.OpenSubKey(@"Software\Autodesk\AutoCAD\" + curver);
                        product = (string)k.GetValue("CurVer");
                        k.Close();
                    }

                    // Starts with a backslash, so it can be appended directly to a key path such
                    // as APP_REG_KEY.
                    cache_GetCurVerPath = "\\" + curver + "\\" + product;
                }
            }
            catch (Exception e)
            {
                PushbuttonPub.log.Err(CLASS_NAME + "GetCurVerPath()", null, e);
            }

            return cache_GetCurVerPath;
        }

        /// <summary>
        /// Reads one string value from the add-in's per-version key under CurrentUser. It returns
        /// "" when the key is missing and null when the value is missing.
        /// </summary>
        public string GetCurVerSetting(string Name)
        {
            string ret = "";
            string strReg = APP_REG_KEY + GetCurVerPath();
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(strReg);
            if (rk != null)
            {
                ret = (string)rk.GetValue(Name);
                rk.Close();
            }
            return ret;
        }

        /// <summary>
        /// Writes one per-version value. CreateSubKey creates the key if needed, so the first write
        /// also makes the key. AcadSetPrefs and AcadResetPrefs use it to store and then clear the
        /// values to restore.
        /// </summary>
        public void SetCurVerSetting(string Name, string Value)
        {
            string strReg = APP_REG_KEY + GetCurVerPath();
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(strReg);
            if (rk != null)
            {
                rk.SetValue(Name, Value);
                rk.Close();
            }
        }

        /// <summary>
        /// Install folder recorded under the add-in's LocalMachine key. Returns "" without the key
        /// and null without the value.
        /// </summary>
        public string GetAppFolder()
        {
            string ret = "";
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(APP_REG_KEY);
            if (rk != null)
            {
                ret = (string)rk.GetValue("InstallFolder");
                rk.Close();
            }
            return ret;
        }

        /// <summary>
        /// Same lookup as GetAppFolder, for the SettingsFolder value.
        /// </summary>
        public string GetSettingsFolder()
        {
            string ret = "";
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(APP_REG_KEY);
            if (rk != null)
            {
                ret = (string)rk.GetValue("SettingsFolder");
                rk.Close();
            }
            return ret;
        }

        /// <summary>
        /// Host install folder read from the host's per-version LocalMachine key. AcadResetPrefs
        /// uses it as a fallback plotter folder.
        /// </summary>
        public string GetAutoCadLocation()
        {
            string ret = "";
            string strReg = @"Software\Autodesk\AutoCAD\" + GetCurVerPath();
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(strReg);
            if (rk != null)
            {
                ret = (string)rk.GetValue("AcadLocation");
                rk.Close();
            }
            return ret;
        }

        /// <summary>
        /// Product name read from the same per-version key as GetAutoCadLocation.
        /// </summary>
        public override string GetProductName()
        {
            string ret = "";
            string strReg = @"Software\Autodesk\AutoCAD\" + GetCurVerPath();
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(strReg);
            if (rk != null)
            {
                ret = (string)rk.GetValue("ProductName");
                rk.Close();
            }
            return ret;
        }

        /// <summary>
        /// Returns the latest write time, in ticks, of the media file in the default PC3 folder,
        /// the user PC3 folder and the host's printer description folder. It returns 0 when no
        /// media file is configured or none of the copies exist, and -1 on an unexpected error.
        /// </summary>
        internal long PmpTicks()
        {
            try
            {
                if (AcadPageSetup.MEDIA_PMP_FILE == null)
                {
                    return 0;
                }
            

                // The same file name is looked up in all three places.
                string sMediaFile = AcadPageSetup.MEDIA_PMP_FILE;
                string sDefaultFile = GetPC3Folder(true) + "\\" + sMediaFile;
                string sUserFile = GetPC3Folder(false) + "\\" + sMediaFile;
                string sPrinterDescFile = "";
                long tDefault = 0;
                long tUser = 0;
                long tPrinterDesc = 0;

                // If the printer description path cannot be read, the name stays "" and
                // File.Exists below is false for it.
                try { sPrinterDescFile = m_oAcadApp.Preferences.Files.PrinterDescPath + "\\" + sMediaFile; }
                catch (System.Exception oErr) { PushbuttonPub.log.Err(CLASS_NAME + "PmpTicks", "StrBbFile3", oErr); }

                long iMaxTicks = 0;

                if (System.IO.File.Exists(sDefaultFile))
                {
                    tDefault = System.IO.File.GetLastWriteTime(sDefaultFile).Ticks;
                }
                if (System.IO.File.Exists(sUserFile))
                {
                    tUser = System.IO.File.GetLastWriteTime(sUserFile).Ticks;
                }
                if (System.IO.File.Exists(sPrinterDescFile))
                {

                    tPrinterDesc = System.IO.File.GetLastWriteTime(sPrinterDescFile).Ticks;
                }
                // Missing files count as 0, so they never win. For example, ticks 100, 0 and 250
                // give 250.
                iMaxTicks = tDefault;
                if (tUser > iMaxTicks) { iMaxTicks = tUser; }
                if (tPrinterDesc > iMaxTicks) { iMaxTicks = tPrinterDesc; }

                return iMaxTicks;
            }
            catch (System.Exception oErr)
            {
                PushbuttonPub.log.Err(CLASS_NAME + "PmpTicks", null, oErr);
                // -1 keeps a failure apart from 0, which means no file was found.
                return -1;
            }
        }

        /// <summary>
        /// Puts a printer media file into the given printer description folder. It copies from the
        /// default PC3 folder only when the target does not exist yet, so an existing file is never
        /// overwritten. Errors are logged, not thrown.
        /// </summary>
        private void CopyPMPFiles(string pPrinterDescPath)
        {
            try
            {
                // The DWF flag chooses the file: the configured media file for PDF output, or a
                // fixed DWF file name otherwise.
                if (!this.m_bEnableDWF)
                {
                    // Copy the printer description files from the user folder to the custom printer description folder.
                    if (AcadPageSetup.MEDIA_PMP_FILE != null)
                    {
                        string mediaFileDest = System.IO.Path.Combine(pPrinterDescPath, AcadPageSetup.MEDIA_PMP_FILE);

                        if (!System.IO.File.Exists(mediaFileDest))
                        {
                            // The source is always the default PC3 folder, even when a user
                            // PC3Path is set.
                            string mediaFileSrc = System.IO.Path.Combine(GetPC3Folder(true), AcadPageSetup.MEDIA_PMP_FILE);

                            System.IO.File.Copy(mediaFileSrc, mediaFileDest);
                        }
                    }
                }
                else
                {
                    string mediaFileDest = System.IO.Path.Combine(pPrinterDescPath, "Mirilix DWF.pmp");

                    if (!System.IO.File.Exists(mediaFileDest))
                    {
                        string mediaFileSrc = System.IO.Path.Combine(GetPC3Folder(true), "Mirilix DWF.pmp");

                        System.IO.File.Copy(mediaFileSrc, mediaFileDest);
                    }
                }
            }
            catch (System.Exception oErr)
            {
                PushbuttonPub.log.Err(CLASS_NAME + "CopyPMPFiles", null, oErr);
            }
        }

        /// <summary>
        /// Points the host's printer configuration folder at the add-in's PC3 folder, after saving
        /// the current profile and folder in the per-version registry key for AcadResetPrefs. It
        /// returns false when the folder is missing or cannot be set. Messages are shown only when
        /// pSilent is false.
        /// </summary>
        internal bool AcadSetPrefs(bool pSilent)
        {
            try
            {
                // There is no catch, so exceptions from the preference calls reach the caller once
                // the log entry is closed.
                PushbuttonPub.log.Begin(CLASS_NAME + "AcadSetPrefs()");

                // Copy the printer description files from the user folder to the custom printer description folder.
                CopyPMPFiles(m_oAcadApp.Preferences.Files.PrinterDescPath);

                // Get the active profile
                string strProfile = m_oAcadApp.Preferences.Profiles.ActiveProfile;
                // The profile is saved before anything changes, so a later reset can find the
                // original values.
                PushbuttonPub.log.Log(null, "Original Profile Name: " + strProfile);

                // Store the profile in the registry for later restoral
                SetCurVerSetting("Profile", strProfile);

                // Get the current printerconfig path
                string strPath = m_oAcadApp.Preferences.Files.PrinterConfigPath;
                // If this method runs twice before a reset, the second call saves the add-in's own
                // folder as the "original".
                PushbuttonPub.log.Log(null, "Original PrinterConfigPath: " + strPath);

                // Store the path in the registry for later restoral
                SetCurVerSetting("PrinterConfigPath", strPath);

                // Set new printerconfig path
                strPath = GetPC3Folder(!AcadPageSetup.UseHeidiPSDriver());
                // The user's PC3Path override is used only when UseHeidiPSDriver is true.
                // Otherwise the default folder is used.
                PushbuttonPub.log.Log(null, "Set PrinterConfigPath To: " + strPath);

                // The folder must exist before the host preference is set.
                if (System.IO.Directory.Exists(strPath))
                {
                    try
                    {
                        if (m_oAcadApp.Preferences.Files.PrinterConfigPath != strPath)
                            m_oAcadApp.Preferences.Files.PrinterConfigPath = strPath;
                    }
                    catch (System.Exception e)
                    {
                        // The first failure falls back to the default PC3 folder. A second failure
                        // returns false.
                        PushbuttonPub.log.Err(null, "ERROR: Could not set Plotter Path. Retry Default!", e);
                        try
                        {
                            strPath = GetPC3Folder(true);
                            if (m_oAcadApp.Preferences.Files.PrinterConfigPath != strPath)
                                m_oAcadApp.Preferences.Files.PrinterConfigPath = strPath;
                        }
                        catch (System.Exception err)
                        {
                            PushbuttonPub.log.Err(null, "ERROR: Could not set Plotter Path: " + strPath, err);
                            if (pSilent == false) MsgBox("MSG_ERR_NOSET_BB_PLOT_FOLDER", strPath);
                            return false;
                        }
                    }
                }
                else
                {
                    PushbuttonPub.log.Err(null, "ERROR: Could not find plotter folder: " + strPath, null);
                    if (pSilent == false) MsgBox("MSG_ERR_NOFIND_BB_PLOT_FOLDER", strPath);
                    return false;
                }

            }
            finally
            {
                PushbuttonPub.log.End(null);
            }

            return true;
        }

        /// <summary>
        /// Undoes AcadSetPrefs using the PrinterConfigPath saved in the registry. If the saved path
        /// cannot be set, it tries the host's own plotter folder next. It returns true only when a
        /// folder was set.
        /// </summary>
        internal bool AcadResetPrefs()
        {
            // An empty value means nothing is waiting to be restored, so the method returns false
            // without changing the host.
            string strPath = GetCurVerSetting("PrinterConfigPath");
            bool rtn = false;

            try
            {
                PushbuttonPub.log.Begin(CLASS_NAME + "AcadResetPrefs()");

                if (strPath != "")
                {
                    try
                    {
                        PushbuttonPub.log.Log("Reset PrinterConfigPath To: " + strPath);

                        if (m_oAcadApp.Preferences.Files.PrinterConfigPath != strPath)
                            m_oAcadApp.Preferences.Files.PrinterConfigPath = strPath;

                        rtn = true;
                    }
                    catch (System.Exception pErr)
                    {
                        // The fallback is the host install location with "\Plotters" added.
                        PushbuttonPub.log.Err(null, "Could not reset PrinterConfigPath, try default AutoCAD PrinterConfigPath.", pErr);

                        // Try the autocad directory
                        strPath = GetAutoCadLocation() + @"\Plotters";
                        PushbuttonPub.log.Err(null, "Reset Plotter Path To: " + strPath, pErr);

                        try
                        {
                            if (m_oAcadApp.Preferences.Files.PrinterConfigPath != strPath)
                                m_oAcadApp.Preferences.Files.PrinterConfigPath = strPath;

                            rtn = true;
                        }
                        catch (System.Exception err)
                        {
                            PushbuttonPub.log.Err(null, "ERROR: Could not reset PrinterConfigPath.", err);
                            rtn = false;
                        }
                    }

                    // Both saved values are cleared even if restoring failed, so a later reset
                    // treats the state as already reset.
                    SetCurVerSetting("PrinterConfigPath", "");
                    SetCurVerSetting("Profile", "");
                }
                else
                {
                    PushbuttonPub.log.Log(null, "OK: Plotter Already Reset");
                    rtn = false;
                }

            }
            finally
            {
                PushbuttonPub.log.End(rtn.ToString());
            }

            return rtn;
        }

        /// <summary>
        /// Gives the PC3 folder. When pDefault is true it is always the fixed folder under the
        /// machine-wide application data. Otherwise the CurrentUser PC3Path value is used, with the
        /// fixed folder as the fallback when the key or value is missing.
        /// </summary>
        internal string GetPC3Folder(bool pDefault)
        {
            string pc3Dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Mirilix Software\Pushbutton PDF\AutoCAD\PC3");

            if (!pDefault)
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(APP_REG_KEY);
                if (rk != null)
                {
                    // GetValue with a default returns pc3Dir when the PC3Path value is absent.
                    pc3Dir = (string)rk.GetValue("PC3Path", pc3Dir);
                    rk.Close();
                }
            }

            return pc3Dir;
        }

        /// <summary>
        /// Picks the printer configuration file name from the host version, the DWF flag, the
        /// driver choice and LineQuality. Versions other than exactly 15 or between 15 and 16 get
        /// "".
        /// </summary>
        public string GetMirilixPrinter()
        {
            double dVersion = GetAutocadVersion();

            // LineQuality 0 selects the 1200 variants, and any other value selects 600.
            int iRes = (m_oGlobalConversionSettings.GetInt("LineQuality") == 0) ? 1200 : 600;

            // Exact comparison, so only a parsed version of exactly 15 takes this branch. For
            // example, 15.06 goes to the next branch.
            if (dVersion == 15)
            {
                // AutoCAD 2000

                if (m_bEnableDWF)
                    return "Mirilix DWF6.pc3";

                // The PostScript-driver names are used when UseHeidiPSDriver is true, and the PDF
                // printer names otherwise, each at high or mid resolution.
                if (AcadPageSetup.UseHeidiPSDriver())
                    return ((iRes == 1200) ? "Mirilix PS6 HighRes.pc3" : "Mirilix PS6 MidRes.pc3");
                else
                    return ((iRes == 1200) ? "Mirilix PDF6 Printer HighRes.pc3" : "Mirilix PDF6 Printer MidRes.pc3");

            }
            else if (dVersion > 15 && dVersion < 16)
            {
                // AutoCAD 2002

                if (m_bEnableDWF)
                    return "Mirilix DWF7.pc3";

                if (AcadPageSetup.UseHeidiPSDriver())
                    return ((iRes == 1200) ? "Mirilix PS7 HighRes.pc3" : "Mirilix PS7 MidRes.pc3");
                else
                    return ((iRes == 1200) ? "Mirilix PDF7 Printer HighRes.pc3" : "Mirilix PDF7 Printer MidRes.pc3");

            }

            // Reached for version 16 and above, and for anything below 15.
            return "";
        }

        /// <summary>
        /// Reads a drawing variable as a short. It returns -1 when the read fails or the value is
        /// not a boxed short.
        /// </summary>
        public short GetVar(AcadDocument pAcadDoc, string pKey)
        {
            try { return (short)pAcadDoc.GetVariable(pKey); }
            catch { }
            return -1;
        }

        /// <summary>
        /// Saves the variable's current value into pOldVal and then sets the new value. Any error
        /// is ignored.
        /// </summary>
        private void SetVar(AcadDocument pAcadDoc, string pKey, short pVal, ref short pOldVal)
        {
            try
            {
                // Set to -1 first, so a failed read leaves the marker that makes ResetVar skip the
                // write.
                pOldVal = -1;
                pOldVal = (short)pAcadDoc.GetVariable(pKey);
                pAcadDoc.SetVariable(pKey, pVal);
            }
            catch { }
        }

        /// <summary>
        /// Writes a saved value back, unless the value is the -1 marker from a failed or missing
        /// SetVar. Errors are ignored.
        /// </summary>
        private void ResetVar(AcadDocument pAcadDoc, string pKey, short pVal)
        {
            try
            {
                if (pVal != -1)
                {
                    pAcadDoc.SetVariable(pKey, pVal);
                }
            }
            catch { }
        }
    } // class
}
#endregion
