// Stand-in for the spreadsheet program's interop assembly (Microsoft.Office.Interop.Excel), which
// is not served here: only the two enums the page setup tab uses, with the program's own values.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlPrintErrors
	{
		xlPrintErrorsDisplayed = 0,
		xlPrintErrorsBlank = 1,
		xlPrintErrorsDash = 2,
		xlPrintErrorsNA = 3
	}

	public enum XlPrintLocation
	{
		xlPrintNoComments = -4142,
		xlPrintSheetEnd = 1,
		xlPrintInPlace = 16
	}
}
