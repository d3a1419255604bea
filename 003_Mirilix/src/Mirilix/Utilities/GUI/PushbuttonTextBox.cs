using System.Windows.Forms;

namespace Mirilix.Utilities.GUI
{
	/// <summary>
	/// A text box for a number: its unit (Attachment) and the value it shows (Data).
	/// </summary>
	public class PushbuttonTextBox : TextBox
	{
		public object Attachment { get; set; }
		public object Data { get; set; }
	}
}
