using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mirilix.Tests
{
	/// <summary> Finds controls by name and answers modal dialogs. </summary>
	internal static class Ui
	{
		public static T Find<T>(Control pRoot, string pName) where T : Control
		{
			return (T)pRoot.Controls.Find(pName, true)[0];
		}

		public static void Click(Control pRoot, string pName)
		{
			Find<Button>(pRoot, pName).PerformClick();
		}

		/// <summary> Runs pAct on the next dialog of type T that shows. </summary>
		public static void WhenShown<T>(Action<T> pAct) where T : Form
		{
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible)
					{
						timer.Dispose();
						pAct((T)form);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary> Closes the next message box or dialog that shows. </summary>
		public static void CloseWhenShown()
		{
			WhenShown<Form>(form => form.Close());
		}

		public static void ClearSettings(string pAppName)
		{
			Registry.CurrentUser.DeleteSubKeyTree(PushbuttonPub.REG_KEY + "\\" + pAppName, false);
		}
	}
}
