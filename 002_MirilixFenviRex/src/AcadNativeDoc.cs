using System;
using System.IO;
using System.Xml;

using Mirilix.Interop.acad15;
using Mirilix.SDK;

namespace Mirilix.FenviRex
{
	/// <summary>
	/// An open drawing of the host.
	/// </summary>
	internal class AcadNativeDoc : ANativeDoc
	{
		private const string CLASS_NAME = "FenviRex.AcadNativeDoc.";
		private const string KEY_FILEDIA = "FILEDIA";

		/// <summary> A document made ready before the host made its drawing active; adopted once. </summary>
		internal static AcadNativeDoc InternalActiveAcadNativeDoc { get; set; }

		private readonly AcadPlugin m_oPlugin;
		private AcadDocument m_oAcadDoc;
		private short m_iFileDiaOld = -1;

		public AcadNativeDoc(AcadPlugin pPlugin)
		{
			m_oPlugin = pPlugin;
		}

		/// <summary> The drawing's file, or its name while it has none. </summary>
		public static string GetTheDocName(AcadDocument pDoc)
		{
			return pDoc.FullName.Length > 0 ? pDoc.FullName : pDoc.Name;
		}

		public override void Initialize(object pNativeDoc)
		{
			m_oAcadDoc = (AcadDocument)pNativeDoc;
			m_sFullName = GetTheDocName(m_oAcadDoc);
		}

		public AcadDocument AcadDoc
		{
			get { return m_oAcadDoc; }
		}

		public string CurrentSheetName
		{
			get { return m_oAcadDoc.ActiveLayout.Name; }
		}

		/// <summary>
		/// Plots each layout, or each view of the active layout, with the program's printer and
		/// hands the pages to pPubDoc. The host's printer preferences are set for the plot and
		/// reset after it.
		/// </summary>
		public AddToPubDocResultEnu PlotLayoutToPubDoc(PubDoc pPubDoc, string[] pLayouts, JobOpts pJobOpts, bool pSilent, bool pIsPlotAllViews, XmlTextWriter pXw, string pPath)
		{
			if (!m_oPlugin.AcadSetPrefs(pSilent))
				return AddToPubDocResultEnu.atpdPrefsFailed;
			try
			{
				string printer = m_oPlugin.GetMirilixPrinter();
				string pageFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(pPath) + ".plt");
				foreach (string name in pLayouts)
				{
					if (pIsPlotAllViews)
						m_oAcadDoc.ActiveLayout.ViewToPlot = name;
					else
						m_oAcadDoc.ActiveLayout = m_oAcadDoc.Layouts.Item(name);
					bool plotted = m_oAcadDoc.Plot.PlotToFile(pageFile, printer);
					m_oAcadDoc.ActiveLayout.ViewToPlot = "";
					if (!plotted)
					{
						PushbuttonPub.log.Err(CLASS_NAME + "PlotLayoutToPubDoc", "Could not plot " + name + " with " + printer, null);
						return AddToPubDocResultEnu.atpdPlotFailed;
					}
					pPubDoc.AddPage(pageFile);
					File.Delete(pageFile);
					if (pXw != null)
						pXw.WriteElementString(m_oPlugin.PageDescriptor, name);
				}
			}
			finally
			{
				m_oPlugin.AcadResetPrefs();
			}
			return AddToPubDocResultEnu.atpdOK;
		}

		/// <summary> Closes the drawing and lets the add-in forget it. </summary>
		public void CloseDoc(bool pSave)
		{
			m_oAcadDoc.Close(pSave);
			m_oPlugin.ReleaseDoc(this);
		}

		/// <summary> Batch mode shows the drawing's file dialogs no more: FILEDIA is kept and set to 0. </summary>
		public void BatchEnable()
		{
			m_iFileDiaOld = (short)m_oAcadDoc.GetVariable(KEY_FILEDIA);
			m_oAcadDoc.SetVariable(KEY_FILEDIA, (short)0);
		}

		public void ResetBatchEnable()
		{
			if (m_iFileDiaOld != -1)
				m_oAcadDoc.SetVariable(KEY_FILEDIA, m_iFileDiaOld);
			m_iFileDiaOld = -1;
		}
	}
}
