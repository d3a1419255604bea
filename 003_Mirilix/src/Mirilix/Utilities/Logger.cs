using System;
using System.Diagnostics;
using System.IO;

namespace Mirilix.Utilities
{
	/// <summary>
	/// A small file logger. The log file lies in the user's temp folder.
	/// </summary>
	public class Logger
	{
		private string m_sPath = Path.Combine(Path.GetTempPath(), "PbPdf.log");
		private int m_iDepth;

		/// <summary>
		/// Starts writing to pFile in the temp folder, headed by the program and serial number.
		/// </summary>
		public void Open(string pFile, string pHeader, string pSerial)
		{
			m_sPath = Path.Combine(Path.GetTempPath(), pFile);
			m_iDepth = 0;
			Write(pHeader + " serial:" + pSerial);
		}

		public void Begin(string pWhere)
		{
			Write("Begin " + pWhere);
			m_iDepth++;
		}

		public void End()
		{
			End(null);
		}

		public void End(string pResult)
		{
			if (m_iDepth > 0)
				m_iDepth--;
			Write("End " + pResult);
		}

		public void Log(string pMsg)
		{
			Log(null, pMsg);
		}

		public void Log(string pWhere, string pMsg)
		{
			Write(pWhere + " " + pMsg);
		}

		public void Debug(string pWhere, string pMsg)
		{
			Write("DEBUG " + pWhere + " " + pMsg);
		}

		public void Err(string pWhere, string pMsg, Exception pEx)
		{
			Write("ERROR " + pWhere + " " + pMsg + (pEx == null ? "" : " " + pEx));
		}

		/// <summary> Opens the log file for the user. </summary>
		public void Show(string pArgs)
		{
			Process.Start(m_sPath);
		}

		private void Write(string pLine)
		{
			try
			{
				File.AppendAllText(m_sPath, DateTime.Now.ToString("s") + " " + new string('\t', m_iDepth) + pLine + Environment.NewLine);
			}
			catch (IOException)
			{
			}
		}
	}
}
