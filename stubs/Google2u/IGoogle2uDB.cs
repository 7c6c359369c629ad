// A plain stand-in for the spreadsheet-table library's two interfaces, written for this project.
namespace Google2u {
	public interface IGoogle2uRow {
	}

	public interface IGoogle2uDB {
		IGoogle2uRow GetGenRow(string _rowString);
	}
}
