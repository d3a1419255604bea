using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Mirilix.Utilities.GUI
{
	/// <summary>
	/// Shows the messages of a plug-in's resources by their id. The buttons a message needs stand
	/// beside it under "&lt;id&gt;.Buttons"; OK when there are none.
	/// </summary>
	public class BBMsgBox
	{
		private readonly ResourceManager m_oResources;
		private readonly string m_sHelpFile;
		private readonly string m_sAppName;
		private readonly Logger m_oLog;

		public BBMsgBox(string pResourceBaseName, Assembly pAssembly, string pHelpFile, string pAppName, Logger pLog)
		{
			m_oResources = new ResourceManager(pResourceBaseName, pAssembly);
			m_sHelpFile = pHelpFile;
			m_sAppName = pAppName;
			m_oLog = pLog;
		}

		/// <summary> Shows the message pMsgId with {0} filled from pParam. </summary>
		public DialogResult MsgBox(IWin32Window pOwner, string pMsgId, string pParam)
		{
			string text = string.Format(m_oResources.GetString(pMsgId), pParam);
			string buttonNames = m_oResources.GetString(pMsgId + ".Buttons");
			MessageBoxButtons buttons = buttonNames == null ? MessageBoxButtons.OK : (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), buttonNames);
			m_oLog.Log("BBMsgBox.MsgBox()", pMsgId + ": " + text);
			if (string.IsNullOrEmpty(m_sHelpFile))
				return MessageBox.Show(pOwner, text, m_sAppName, buttons, MessageBoxIcon.Exclamation);
			return MessageBox.Show(pOwner, text, m_sAppName, buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0, m_sHelpFile);
		}
	}
}
