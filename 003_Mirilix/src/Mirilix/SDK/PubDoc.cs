using System;
using System.IO;
using System.Windows.Forms;

using Mirilix.DocServices;

namespace Mirilix.SDK
{
	public enum pbSaveAsResultEnu
	{
		pbsrError = -1,
		pbsrOK = 0,
		pbsrUserCanceled = 1,
		pbsrReaderNotInstalled = 2
	}

	public enum AddToPubDocResultEnu
	{
		atpdOK = 0,
		atpdPrefsFailed = 1,
		atpdPlotFailed = 2
	}

	/// <summary>
	/// The document being published: plotted pages go in, the document service writes the file.
	/// </summary>
	public class PubDoc
	{
		private readonly DocService m_oService = new DocService();
		private string m_sError = "";

		public string ConverterErrorDescription
		{
			get { return m_sError; }
		}

		/// <summary> Adds the page that the host plotted into pPageFile. </summary>
		public void AddPage(string pPageFile)
		{
			m_oService.AddPage(File.ReadAllText(pPageFile));
		}

		/// <summary> Asks the user where to save; "" when the user cancels. </summary>
		public string ShowSaveAs(IntPtr pOwner, string pDefPath, string pAppName, JobOpts pOpts)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = pAppName;
				dialog.InitialDirectory = Path.GetDirectoryName(pDefPath);
				dialog.FileName = Path.GetFileName(pDefPath);
				dialog.DefaultExt = Path.GetExtension(pDefPath);
				return dialog.ShowDialog(Control.FromHandle(pOwner)) == DialogResult.OK ? dialog.FileName : "";
			}
		}

		public pbSaveAsResultEnu SaveAs(IntPtr pOwner, int[] pProductCodes, string pPath, string pAppName)
		{
			if (string.IsNullOrEmpty(pPath))
				return pbSaveAsResultEnu.pbsrUserCanceled;
			try
			{
				m_oService.Save(pPath, pAppName);
				return pbSaveAsResultEnu.pbsrOK;
			}
			catch (Exception ex)
			{
				m_sError = ex.Message;
				PushbuttonPub.log.Err("SDK.PubDoc.SaveAs()", pPath, ex);
				return pbSaveAsResultEnu.pbsrError;
			}
		}
	}
}
