using System;

namespace ZenviVio
{
	/// <summary>
	/// A spreadsheet-style cell name: column letters then the row number, both counted from 1
	/// (row 1, column 1 is "A1"; column 27 is "AA").
	/// </summary>
	public class CellIndex
	{
		protected int intRowIndex = 1;
		protected int intColIndex = 1;

		public CellIndex()
		{
		}

		/// <summary>
		/// Row number, from 1.
		/// </summary>
		public int RowIndex
		{
			get{ return intRowIndex; }
			set{ intRowIndex = value; }
		}

		/// <summary>
		/// Column number, from 1.
		/// </summary>
		public int ColIndex
		{
			get{ return intColIndex; }
			set{ intColIndex = value; }
		}

		public string CellIndexString
		{
			get
			{
				string letters = "";
				for (int col = intColIndex; col > 0; col = (col - 1) / 26)
					letters = (char)('A' + (col - 1) % 26) + letters;
				return letters + intRowIndex.ToString();
			}
		}

		/// <summary>
		/// The name of the cell at 0-based row and column indexes: (0,0) gives "A1".
		/// </summary>
		public static string GetCellIndex(int row, int col)
		{
			CellIndex ci = new CellIndex();
			ci.RowIndex = row + 1;
			ci.ColIndex = col + 1;
			return ci.CellIndexString;
		}
	}
}
