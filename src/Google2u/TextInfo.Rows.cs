using System;
using System.Collections.Generic;

namespace Google2u
{
	public sealed partial class TextInfo
	{
		/// <summary>
		/// Fills Rows with one row for each rowIds value, in numbering order, so each id's value is
		/// its row's position.
		/// </summary>
		private TextInfo()
		{
			Rows = new List<TextInfoRow>();
			foreach (rowIds id in Enum.GetValues(typeof(rowIds)))
			{
				Rows.Add(new TextInfoRow(id.ToString()));
			}
		}
	}
}
