/*
 * Represents one table column that holds a width (40 by default) and a left position; its index
 * and its cells are looked up from the parent table on each access, not stored.
 */
using System;
using TalneRia;

namespace ZenviVio
{
  /// <summary>
  /// 表格的列
  /// </summary>
	public class DesignTableColumnElement : DesignRectangleElement
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public DesignTableColumnElement()
		{
      Width = 40;
		}
    

    /// <summary>
    /// 列的位置，从0开始
    /// </summary>
    public int Index
    {
      get
      {
        // The index comes from a search of the table's column list, so a column no longer in that
        // list gets -1.
        DesignTableElement table = (DesignTableElement)myParent;
        return table.Columns.IndexOf(this);
      }
    }

    /// <summary>
    /// 此列的所有单元格的集合，注意，这不是实际的集合，而仅是一个副本，但
    /// 此集合中的元素都是实际的引用
    /// </summary>
    public DesignElementList Cells
    {
      get
      {
        // Builds a new list with the cell at this column's index from each row, in row order;
        // adding to or removing from it leaves the rows unchanged.
        DesignElementList ret = new DesignElementList();
        DesignTableElement table = (DesignTableElement)myParent;
        int colindex = table.Columns.IndexOf(this);
        foreach(DesignTableRowElement row in table.Rows)
        {
          ret.Add(row.Items[colindex]);
        }
        return ret;
      }
    }

    

	}
}
