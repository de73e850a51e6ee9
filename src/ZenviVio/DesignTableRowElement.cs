/*
 * Represents one table row: a container whose items are its cells, with a default height of 30 and
 * a RowTop offset that the table assigns during layout. Its resize and layout methods are empty,
 * so the owning table drives sizing, and painting draws only the cells.
 */
namespace ZenviVio
{
  /// <summary>
  /// 表格的行
  /// </summary>
	public class DesignTableRowElement : DesignElementContainer
	{
    /// <summary>
    /// Vertical offset within the table, set by the table's ExecuteLayout while the row's own Top
    /// stays 0; cells copy it into their Top.
    /// </summary>
    internal int RowTop = 0;
		/// <summary>
		/// 构造函数
		/// </summary>
		public DesignTableRowElement()
    {
      Height = 30;
		}

    public DesignTableElement OwnerTable
    {
      get
      {
        return (DesignTableElement)myParent;
      }
    }

    /// <summary>
    /// 此行的所有单元格的集合
    /// </summary>
    public DesignElementList Cells
    {
      get
      {
        return myItems;
      }
    }
    /// <summary>
    /// 使所有单元格无效
    /// </summary>
    public override void Invalidate()
    {
      // Invalidates each cell instead of the row's own area.
      foreach(DesignTableCellElement cell in myItems)
      {
        cell.Invalidate();
      }
    }
    /// <summary>
    /// 重载此函数
    /// </summary>
    public override void Resize()
    {
      
    }
    /// <summary>
    /// 获取列的合并后的数量
    /// </summary>
    internal int ColSpanCount
    {
      get
      {
        int ret = 0;
        // Sums the spans across the row, raising any span below 1 to 1 first: spans 1, 2 and 1
        // give 4.
        foreach(DesignTableCellElement cell in myItems)
        {
          if(cell.ColSpan < 1)
            cell.ColSpan = 1;
          ret += cell.ColSpan;
        }
        return ret;
      }

    }

    public override void ExecuteLayout()
    {

    }

    /// <summary>
    /// 刷新视图
    /// </summary>
    /// <param name="e">参数</param>
    /// <returns>是否需要传播</returns>
    public override bool RefreshView(DesignPaintEventArgs e)
    {
      // Draws only the cells, without a row background or border.
      base.DrawChildren (e);
      return true;
    }
	}
}
