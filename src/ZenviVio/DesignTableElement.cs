/*
 * Lays out a grid in which the container's items are rows, each holding one cell per column, while
 * columns live in a separate list that carries widths and left positions. Inserting or removing
 * rows or columns edits these lists and then runs ExecuteLayout. That method first repairs the
 * grid so every row has as many cells as there are columns. It then hides the cells covered by
 * merged cells, sizes each visible cell to its spanned area, positions columns and rows, and sets
 * the table size to their totals. On load, column elements arriving among the items are moved into
 * the column list; on save, columns are written ahead of rows.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using TalneRia;
using JalroRia;

namespace ZenviVio
{
  /// <summary>
  /// Html的表格功能，采用了非Html表格的样式以提供更灵活的排列和设计车
  /// </summary>
	public class DesignTableElement : DesignElementContainer
	{
    /// <summary>
    /// Columns are kept apart from myItems, so Rows contains only row elements.
    /// </summary>
    protected DesignElementList myColumns = new DesignElementList();

    /// <summary>
    /// Guard against re-entering ExecuteLayout, which can be reached again while cells resize
    /// columns and rows.
    /// </summary>
    protected bool bolLayouting = false;
		public DesignTableElement()
		{
      // Any column element that lands among the items is moved to myColumns by this handler.
      myItems.ItemChange += new EventHandler(myItems_ItemChange);
		}

    /// <summary>
    /// 获取指定行的引用
    /// </summary>
    /// <param name="index">指定的索引</param>
    /// <returns>行对象</returns>
    public DesignTableRowElement GetRow(int index)
    {
      return (DesignTableRowElement)myItems[index];
    }

    /// <summary>
    /// 获取指定列的引用
    /// </summary>
    /// <param name="index">指定的索引</param>
    /// <returns>列对象</returns>
    public DesignTableColumnElement GetColumn(int index)
    {
      return (DesignTableColumnElement)myColumns[index];
    }

    /// <summary>
    /// 获取一个单元格的引用
    /// </summary>
    /// <param name="RowIndex">行索引</param>
    /// <param name="ColIndex">列索引</param>
    /// <returns>单元格对象</returns>
    public DesignTableCellElement GetCell(int RowIndex,int ColIndex)
    {
      // Looks up the row first, then the cell at the column index within that row.
      return (DesignTableCellElement)myItems[RowIndex].Items[ColIndex];
    }

    /// <summary>
    /// 所有行的集合
    /// </summary>
    public DesignElementList Rows
    {
      get
      {
        return myItems;
      }
    }
    
    /// <summary>
    /// 所有列的集合
    /// </summary>
    public DesignElementList Columns
    {
      get
      {
        return myColumns;
      }
    }
    /// <summary>
    /// 插入一行
    /// </summary>
    /// <param name="index">指定的索引，从0开始</param>
    /// <param name="NewRow">新插入的行</param>
    public void InsertRow(int index,DesignTableRowElement NewRow)
    {
      // The row is inserted before its owner and parent are set, and its ID comes from its
      // resulting index: inserted at 2 it gets Row2. Layout then pads the row with cells up to the
      // column count.
      myItems.Insert(index,NewRow);
      NewRow.OwnerDocument = myOwnerDocument;
      NewRow.Parent = this; 
      NewRow.ID = "Row" + NewRow.Index.ToString();
      ExecuteLayout();
      myOwnerDocument.RaiseAddEvent(NewRow);
      myOwnerDocument.SetCurrentObject(NewRow);
    }

    /// <summary>
    /// 添加一列
    /// </summary>
    /// <param name="index">列的索引</param>
    /// <param name="NewCol">新插入的列</param>
    public void InsertColumn(int index,DesignTableColumnElement NewCol)
    {
      // A new cell is inserted at the same index in every row, so each row keeps one cell per
      // column; its ID comes from CellIndex with the row and column indexes.
      myColumns.Insert(index,NewCol);
      NewCol.Parent = this;
      NewCol.OwnerDocument = myOwnerDocument;
      foreach(DesignTableRowElement row in myItems)
      {
        DesignTableCellElement newone = NewCellElement();
        newone.Parent = row;
        newone.OwnerDocument = myOwnerDocument;
        newone.ID = CellIndex.GetCellIndex(row.Index,index);
        row.Items.Insert(index,newone);
      }
      ExecuteLayout();
    }

    /// <summary>
    /// 删除一行
    /// </summary>
    /// <param name="myRow">行</param>
    public void RemoveRow(DesignTableRowElement myRow)
    {
      // After removal the grid is laid out again, the document is told of the deletion, and the
      // table becomes the current object.
      myItems.Remove(myRow);
      this.ExecuteLayout();
      myOwnerDocument.RaiseDeleteElement(myRow);
      myOwnerDocument.SetCurrentObject(this);
    }
    /// <summary>
    /// 删除一列
    /// </summary>
    /// <param name="myCol">列</param>
    public void RemoveColumn(DesignTableColumnElement myCol)
    {
      // The index is read before the column is removed, so the matching cell can first be removed
      // from every row.
      int index = myColumns.IndexOf(myCol);
      foreach(DesignTableRowElement row in myItems)
      {
        row.Items.RemoveAt(index);
      }
      myColumns.Remove(myCol);      
      myOwnerDocument.SetCurrentObject(this);
      ExecuteLayout();
    }

    /// <summary>
    /// 由xml数据初始化
    /// </summary>
    /// <param name="RootElement">当前节点</param>
    /// <returns>是否执行成功</returns>
    public override bool FromXML(XmlElement RootElement)
    {
      // Columns are cleared before loading; the item-change handler refills them as column
      // elements appear among the loaded items.
      myColumns.Clear();
      return base.FromXML (RootElement);
    }

    private void myItems_ItemChange(object sender, EventArgs e)
    {
      // Walks backward so that RemoveAt does not shift items that have not been visited yet.
      for(int I = myItems.Count - 1; I >= 0; I--)
      {
        if(myItems[I] is DesignTableColumnElement)
        {
          myColumns.Add(myItems[I]);
          myItems.RemoveAt(I);
        }
      }

    }

    /// <summary>
    /// 生成XML结点，注意，此结点仅是一个子节点，不是根节点
    /// </summary>
    /// <param name="RootElement">当前节点</param>
    /// <returns>是否成功</returns>
    public override bool ToXML(XmlElement RootElement)
    {
      // Writes the properties, then one items element holding all columns followed by all rows.
      WriteProperty(RootElement);
      XmlElement myRoot = XMLHelper.CreateChildElement(RootElement,myOwnerDocument.ItemsXMLName,true);
      ChildToXML(myRoot, myColumns);
      ChildToXML(myRoot, myItems);
      return true;
    }

    /// <summary>
    /// 重写缩放
    /// </summary>
    public override void Resize()
    {
    }


    /// <summary>
    /// 表格的最大宽度
    /// </summary>
    public override int MaxWidth
    {
      get
      {
        return base.MaxWidth;
      }
    }
    /// <summary>
    /// 表格的总宽度
    /// </summary>
    public int TableWidth
    {
      get
      {
        int w = 0;
        // Sum of all column widths, regardless of merges.
        foreach(DesignTableColumnElement col in myColumns)
          w += col.Width;
        return w;
      }
    }
    /// <summary>
    /// 表格的总高度
    /// </summary>
    public int TableHeight
    {
      get
      {
        int w = 0;
        // Sum of all row heights.
        foreach(DesignTableRowElement row in myItems)
          w += row.Height;
        return w;
      }
    }
    /// <summary>
    /// 刷新视图
    /// </summary>
    /// <param name="e">参数</param>
    /// <returns>是否需要传播</returns>
    public override bool RefreshView(DesignPaintEventArgs e)
    {
      // Each paint clears the layout guard, so a layout that was left flagged can run again.
      bolLayouting = false;
      return base.RefreshView (e);
    }

    /// <summary>
    /// 内部布局算法
    /// </summary>
    public override void ExecuteLayout()
    {
      // Nothing happens while the document is loading, when there are no rows or no columns, or
      // when a layout is already running.
      if(myOwnerDocument.Loading)
        return;
      if(myItems.Count == 0 || myColumns.Count == 0)
        return;
      if(bolLayouting)
        return;
      bolLayouting = true;
      // The grid is repaired and the cells sized before anything is positioned, because cells
      // laying out their content can widen columns or heighten rows.
      FixCells();
      SetCellSize();
      //计算表格每一个元素的位置，
      //先调整列的宽度
      int yPos = 0;
      int xPos = 0;
      // Columns are placed left to right: widths 40, 60 and 50 give lefts 0, 40 and 100 and a
      // total xPos of 150.
      foreach(DesignTableColumnElement col in myColumns)
      {
        col.Left = xPos;
        xPos += col.Width;
      }
      //如果列的总宽度超出表格的宽度则调整表格的宽度
      SetClientSize(xPos,-1);
      //再调整行的高度和位置
      foreach(DesignTableRowElement row in myItems)
      {
        // Rows stay at 0,0 in table space, with their vertical offset kept in RowTop, which cells
        // copy into their own Top; every row spans the full column width.
        row.Left = 0;
        row.Top = 0;
        row.RowTop = yPos;
        row.Width = xPos;
        yPos += row.Height;
      }
      //如果行的总高度超出表格的高度则调整表格的大小
      SetClientSize(-1,yPos);
      // Cells are sized a second time because the first pass may have grown rows or columns; the
      // client area is then set to the exact totals.
      SetCellSize();
      SetClientSize(TableWidth,TableHeight);
      bolLayouting = false;
    }
    /// <summary>
    /// 调整单元格的大小
    /// </summary>
    private void SetCellSize()
    {
      // Every cell is first made visible. Each visible merged cell then hides the range it covers
      // and shows itself again, and cells hidden by an earlier merge are skipped later in the same
      // loop.
      DesignElementList cells = Cells;
      foreach(DesignElement el in cells)
        el.Visible = true;
      foreach(DesignTableCellElement cell in cells)
      {
        if(cell.Visible)
        {
          if(cell.RowSpan > 1 || cell.ColSpan > 1)
          {
            DesignElementList list = GetRange(cell.RowIndex,cell.ColIndex,
              cell.RowSpan,cell.ColSpan);
            foreach(DesignElement el in list)
              el.Visible = false;
            cell.Visible = true;
          }
          int wid = 0;
          // A cell's size is the sum of its spanned widths and heights: ColSpan 2 from a column of
          // width 60 followed by one of width 50 gives 110.
          if(cell.ColSpan == 1)
            wid = myColumns[cell.ColIndex].Width;
          else
          {
            for(int I = 0; I < cell.ColSpan; I++)
              wid += myColumns[cell.ColIndex + I].Width;
          }
          int hei = 0;
          if(cell.RowSpan == 1)
            hei = cell.OwnerRow.Height;
          else
          {
            for(int I = 0; I < cell.RowSpan; I++)
              hei += myItems[cell.RowIndex + I].Height;
          }  
          // The cell's own layout runs only when InnerSetSize reports that the size changed.
          if(cell.InnerSetSize(wid,hei))
            cell.ExecuteLayout();
          // A merged cell takes the left of its first column and the RowTop of its first row.
          cell.Left = myColumns[cell.ColIndex].Left;
          cell.Top = cell.OwnerRow.RowTop;
        }
      }
    }

    /// <summary>
    /// 获取所有单元格
    /// </summary>
    public DesignElementList Cells
    {
      get
      {
        // Flat list in row-major order: all cells of row 0, then all of row 1, and so on.
        DesignElementList ret = new DesignElementList();
        foreach(DesignTableRowElement row in myItems)
          ret.AddRange(row.Items);
        return ret;
      }
    }

    /// <summary>
    /// 获取当前可见的部分
    /// </summary>
    public override DesignElementList VisibleItems
    {
      get
      {
        DesignElementList cells = Cells;
        // Walks backward so removals do not skip the following entry.
        for(int I = cells.Count - 1; I >= 0; I--)
        {
          if(cells[I].Visible == false)
            cells.RemoveAt(I);
        }
        return cells;
      }
    }
    /// <summary>
    /// 获取指定的合并后的区域，用于设定单元格的尺寸
    /// </summary>
    /// <param name="RowIndex">行坐标</param>
    /// <param name="ColIndex">列坐标</param>
    /// <param name="RowSpan">合并的行</param>
    /// <param name="ColSpan">合并的列</param>
    /// <returns>区域集合</returns>
    protected DesignElementList GetRange(int RowIndex,int ColIndex,int RowSpan,int ColSpan)
    {
      // Collects, row by row, the cells from the given top-left position across the span,
      // including the top-left cell itself.
      DesignElementList ret = new DesignElementList();
      for(int I = 0; I < RowSpan; I++)
      {
        DesignTableRowElement row = (DesignTableRowElement)myItems[RowIndex + I];
        for(int J = 0; J < ColSpan; J++)
        {
          ret.Add(row.Items[ColIndex + J]);
        }
      }
      return ret;
    }

    /// <summary>
    /// 修理单元格
    /// </summary>
    protected void FixCells()
    {
      //添加列以适应行
      foreach(DesignTableRowElement row in myItems)
      {
        // A row with more cells than there are columns adds new columns, each taking its width
        // from that row's cell at the same position.
        if(row.Cells.Count > myColumns.Count)
        {
          for(int I = myColumns.Count; I < row.Cells.Count; I++)
          {
            DesignTableColumnElement col = NewColumn();
            col.Width = row.Cells[I].Width;
            col.OwnerDocument = myOwnerDocument;
            col.Parent = this;
            myColumns.Add(col);
          }
        }
      }
      //修理行和列
      CellIndex ci = new CellIndex();
      foreach(DesignTableRowElement row in myItems)
      {
        if(row.Items.Count != myColumns.Count)
        {
          // Each row is trimmed to the column count and short rows are padded with new cells.
          // Padded IDs use one-based numbers via CellIndex: row index 0, column index 2 gives row
          // 1, column 3.
          row.Items.RemoveToFixLenght(myColumns.Count);
          if(row.Items.Count < myColumns.Count)
          {
            for(int I = row.Items.Count; I < myColumns.Count; I++)
            {
              DesignTableCellElement cell = NewCellElement();
              row.Items.Add(cell);
              cell.Parent = row;
              cell.OwnerDocument = myOwnerDocument;
              ci.RowIndex = row.Index + 1;
              ci.ColIndex = I + 1;
              cell.ID = ci.CellIndexString;
            }
          }
          
        }
      }
    }
    /// <summary>
    /// 虚函数，生成新单元格，由子类决定此单元格的类型
    /// </summary>
    protected virtual DesignTableCellElement NewCellElement()
    {
      // Factory hook for new cells; a subclass can return its own cell type.
      return new DesignTableCellElement();
    }
    /// <summary>
    /// 虚函数，生成新的列
    /// </summary>
    protected virtual DesignTableColumnElement NewColumn()
    {
      // Factory hook for new columns, used by FixCells.
      return new DesignTableColumnElement();
    }

    public override bool NeedDragBar
    {
      get
      {
        // Always true for tables.
        return true;
      }
    }
	}
}
