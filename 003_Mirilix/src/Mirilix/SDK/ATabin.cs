using System;
using System.Windows.Forms;

namespace Mirilix.SDK
{
	/// <summary>
	/// A tab of the settings dialog. The dialog hands the plug-in in, then calls LoadSettings,
	/// and OnOk or OnCancel when it closes.
	/// </summary>
	public class ATabin : UserControl
	{
		protected APlugin m_oPlugin;

		public APlugin Plugin
		{
			set { m_oPlugin = value; }
		}

		/// <summary> The help topic of this tab. </summary>
		public int HelpContextID { get; set; }

		public virtual void LoadSettings()
		{
		}

		public virtual void OnOk(object sender, EventArgs e)
		{
		}

		public virtual void OnCancel(object sender, EventArgs e)
		{
		}
	}
}
