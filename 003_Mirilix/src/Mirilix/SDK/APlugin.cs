using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Mirilix.SDK
{
	public delegate void DocEventHandler(string pFileName);
	public delegate void PubDocEventHandler(PubDoc pDoc);

	/// <summary>
	/// The program's part inside a host application: its settings, its documents and the
	/// conversion. The host hands its application in through Initialize.
	/// </summary>
	public abstract class APlugin
	{
		protected ConversionSettings m_oGlobalConversionSettings;
		protected ArrayList m_oNativeDocs = new ArrayList();
		protected object m_oNativeApp;
		/// <summary> When set, this document stands for the host's active document. </summary>
		protected ANativeDoc m_oSubActiveDoc;
		protected bool m_bIsBatchEnabled;

		private readonly int[] m_aProductCodes;

		public event DocEventHandler OnDocOpen;
		public event DocEventHandler OnDocSave;
		public event DocEventHandler OnSaveAsBegin;
		public event PubDocEventHandler OnSaveAsNotify;
		public event DocEventHandler OnSaveAsEnd;

		protected APlugin(int[] pProductCodes)
		{
			m_aProductCodes = pProductCodes;
		}

		protected int[] ProductCodes
		{
			get { return m_aProductCodes; }
		}

		/// <summary> The window conversion messages are shown over. </summary>
		public IntPtr Hwnd { get; set; }

		public ConversionSettings GlobalConversionSettings
		{
			get { return m_oGlobalConversionSettings; }
		}

		/// <summary> The host hands its application in. </summary>
		public virtual void Initialize(object pApp)
		{
			m_oNativeApp = pApp;
		}

		public virtual bool InitializeNoApp()
		{
			return true;
		}

		public virtual ArrayList SupportedFileTypes
		{
			get { return new ArrayList(); }
		}

		public virtual ArrayList SupportedFileExtensions
		{
			get { return new ArrayList(); }
		}

		public virtual ArrayList BatchSupportedWhatToPlot
		{
			get { return new ArrayList(); }
		}

		public virtual string PageDescriptor
		{
			get { return "Page"; }
		}

		/// <summary> Keeps the number in the text box, "0" when it is not one. </summary>
		public virtual void OnTextFormat(object sender)
		{
			TextBox textBox = (TextBox)sender;
			double value;
			textBox.Text = double.TryParse(textBox.Text, out value) ? value.ToString() : "0";
		}

		public virtual bool ConvertToPDF(IntPtr pHwnd)
		{
			return false;
		}

		public virtual bool ConvertToPDF(IntPtr pHwnd, XmlTextWriter pXw, string pOutputPath, bool pPromptFileName)
		{
			return false;
		}

		public virtual string Version()
		{
			return GetType().Assembly.GetName().Version.ToString();
		}

		public virtual void QuitApp()
		{
		}

		protected virtual ANativeDoc CreateNativeDoc()
		{
			return null;
		}

		public virtual ANativeDoc GetActiveDoc()
		{
			return m_oSubActiveDoc;
		}

		public virtual string GetHelpFile()
		{
			return "";
		}

		public virtual List<string> GetUnsavedFileList()
		{
			return new List<string>();
		}

		public virtual bool SetBatchEnabled()
		{
			return false;
		}

		public virtual bool ResetBatchEnabled()
		{
			return true;
		}

		public virtual string[] GetPlotLayoutList(ANativeDoc pNativeDoc)
		{
			return new string[0];
		}

		public virtual string GetProductName()
		{
			return "";
		}

		/// <summary> The open document of that name, null when there is none. </summary>
		protected ANativeDoc GetDocByName(string pName)
		{
			foreach (ANativeDoc doc in m_oNativeDocs)
			{
				if (string.Equals(doc.FullName, pName, StringComparison.OrdinalIgnoreCase))
					return doc;
			}
			return null;
		}

		protected void OnDocOpenStub(string pFileName)
		{
			if (OnDocOpen != null) OnDocOpen(pFileName);
		}

		protected void OnDocSaveStub(string pFileName)
		{
			if (OnDocSave != null) OnDocSave(pFileName);
		}

		protected void OnSaveAsBeginStub(string pFileName)
		{
			if (OnSaveAsBegin != null) OnSaveAsBegin(pFileName);
		}

		protected void OnSaveAsNotifyStub(PubDoc pDoc)
		{
			if (OnSaveAsNotify != null) OnSaveAsNotify(pDoc);
		}

		protected void OnSaveAsEndStub(string pFileName)
		{
			if (OnSaveAsEnd != null) OnSaveAsEnd(pFileName);
		}
	}
}
