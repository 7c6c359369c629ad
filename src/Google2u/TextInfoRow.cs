using System;

namespace Google2u
{
	/// <summary>
	/// One row of the text table; _Key is the row's identifier name.
	/// </summary>
	public class TextInfoRow : IGoogle2uRow
	{
		public string _Key;

		public TextInfoRow(string __Key)
		{
			_Key = __Key;
		}
	}
}
