using System;
using System.Windows.Forms;

namespace Mirilix.Utilities.GUI
{
	/// <summary>
	/// A unit of measure: numbers in it are shown with its number of decimals.
	/// </summary>
	public class Units
	{
		private readonly int m_iDecimals;

		public Units(int pDecimals)
		{
			m_iDecimals = pDecimals;
		}

		/// <summary> Rounds the number in the text box to the unit's decimals. </summary>
		public void FormatTextBox(ref TextBox pTextBox)
		{
			pTextBox.Text = Math.Round(double.Parse(pTextBox.Text), m_iDecimals).ToString();
		}
	}
}
