namespace Mirilix.SDK.Office
{
	/// <summary> What part of a word-processor document is converted (setting "WhatToPlot"). </summary>
	public enum enupPtbConvWordSelected
	{
		ptbCurrentWordPage = 0,
		ptbAllWordPages = 1,
		ptbRangeWordPages = 2,
		ptbAllWordPagesInSeparateFiles = 3
	}
}
