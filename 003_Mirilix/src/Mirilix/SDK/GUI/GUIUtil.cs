using System.Drawing;
using System.Windows.Forms;

namespace Mirilix.SDK.GUI
{
	internal static class GUIUtil
	{
		/// <summary> Adds the OK and Cancel buttons at the bottom right of a dialog pWidth wide. </summary>
		internal static void AddOkCancel(Form pForm, int pWidth, int pTop)
		{
			Button ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(pWidth - 172, pTop), Size = new Size(75, 26) };
			Button cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(pWidth - 87, pTop), Size = new Size(75, 26) };
			pForm.Controls.Add(ok);
			pForm.Controls.Add(cancel);
			pForm.AcceptButton = ok;
			pForm.CancelButton = cancel;
		}
	}
}
