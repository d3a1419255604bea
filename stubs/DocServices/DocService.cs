// Stand-in for the document service, the PDF/DWF conversion engine (a renderer) behind
// Mirilix.SDK.PubDoc. It writes a small valid PDF with one page per plotted page, each page
// showing the text of what was plotted.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Mirilix.DocServices
{
	public class DocService
	{
		private readonly List<string> m_oPages = new List<string>();

		public void AddPage(string pText)
		{
			m_oPages.Add(pText);
		}

		public void Save(string pPath, string pCreator)
		{
			List<string> objects = new List<string>();
			objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
			StringBuilder kids = new StringBuilder();
			for (int i = 0; i < m_oPages.Count; i++)
				kids.Append(5 + 2 * i).Append(" 0 R ");
			objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + m_oPages.Count + " >>");
			objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
			objects.Add("<< /Creator (" + Escape(pCreator) + ") >>");
			for (int i = 0; i < m_oPages.Count; i++)
			{
				objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (6 + 2 * i) + " 0 R >>");
				StringBuilder text = new StringBuilder("BT /F1 12 Tf 72 720 Td 14 TL");
				foreach (string line in m_oPages[i].Split('\n'))
					text.Append(" (").Append(Escape(line.TrimEnd('\r'))).Append(") '");
				text.Append(" ET");
				objects.Add("<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream");
			}

			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++)
			{
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = pdf.Length;
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets)
				pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R /Info 4 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			File.WriteAllText(pPath, pdf.ToString(), Encoding.ASCII);
		}

		private static string Escape(string pText)
		{
			return pText.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
		}
	}
}
