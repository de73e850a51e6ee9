/*
 * Represents one table cell: a container that sits in a row, which sits in a table, and paints its
 * own text and children. The cell's row and column positions come from its parent row's index and
 * its own index. Spans extend the cell right and down, and its width and height are the sums of
 * the spanned column widths and row heights. When the content outgrows the spanned area,
 * ExecuteLayout enlarges the last spanned column or row so the table grows. Dragging the bottom or
 * right edge resizes that row or column and lays out the whole table again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalneRia;
using JalroRia;
using Windows32;
namespace ZenviVio
{
  /// <summary>
  /// 表格的一个单元格
  /// </summary>
	public class DesignTableCellElement : DesignElementContainer,IFontable,ITextAlignable,ILabelEditable
	{
    /// <summary>
    /// Number of rows this cell covers, counting its own row; 1 means no merge downward.
    /// </summary>
    protected int intRowSpan = 1;
    /// <summary>
    /// Number of columns this cell covers, counting its own column; 1 means no merge to the right.
    /// </summary>
    protected int intColSpan = 1;
    /// <summary>
    /// Guard against re-entering ExecuteLayout while it runs, because growing a column or row can
    /// lead back into this cell's layout; RefreshView also clears it.
    /// </summary>
    protected bool bolLayouting = false;
    /// <summary>
    /// Text extent from the last measurement; while it is empty, GetContentBounds ignores the text.
    /// </summary>
    protected Size TextSize = Size.Empty;
    protected string strText = null;
    protected Font myFont = Control.DefaultFont;
    protected Color intTextColor = Color.Black;
    protected bool bolMultiline = false;
    protected StringAlignment intAlign = StringAlignment.Center;

    protected StringAlignment intLineAlign = StringAlignment.Center;

		/// <summary>
		/// 构造函数
		/// </summary>
		public DesignTableCellElement()
		{
			
		}

    /// <summary>
    /// The cell's parent is a row and the row's parent is the table; the casts throw if the cell is
    /// placed anywhere else.
    /// </summary>
    public DesignTableElement OwnerTable
    {
      get
      {
        return (DesignTableElement)myParent.Parent;
      }
    }

    public DesignTableRowElement OwnerRow
    {
      get
      {
        return (DesignTableRowElement)myParent;
      }
    }

    /// <summary>
    /// Row at the bottom of the span: a cell in row 2 with RowSpan 3 gives row 4. This is the row
    /// that grows when the content needs more height.
    /// </summary>
    public DesignTableRowElement LastOwnerRow
    {
      get
      {
        return (DesignTableRowElement)OwnerTable.Items[myParent.Index + intRowSpan - 1];
      }
    }

    public DesignTableColumnElement OwnerColumn
    {
      get
      {
        // Column with the same index as the cell within its row, since each row holds one cell per
        // column.
        return (DesignTableColumnElement)OwnerTable.Columns[Index];
      }
    }

    public DesignTableColumnElement LastOwnerColumn
    {
      get
      {
        // Last spanned column: a cell in column 1 with ColSpan 2 gives column 2. This is the
        // column that grows when the content needs more width.
        return (DesignTableColumnElement)OwnerTable.Columns[Index + intColSpan - 1];
      }
    }

    /// <summary>
    /// 此单元格占有的行数
    /// </summary>
    public int RowSpan
    {
      get
      {
        return intRowSpan;
      }
      set
      {
        // Clamps the request to the rows that remain from this row down, then to at least 1. In a
        // 5-row table, a cell in row 3 asking for span 4 gets 5 - 3 = 2. Only an actual change
        // triggers table layout.
        int intValue = value;
        if(RowIndex + intValue - 1 >= OwnerTable.Rows.Count)
          intValue = OwnerTable.Rows.Count - RowIndex;
        if(intValue < 1)
          intValue = 1;
        if(intRowSpan != intValue)
        {
          intRowSpan = intValue;
          OwnerTable.ExecuteLayout();
        }
      }
    }
 
    /// <summary>
    /// 此单元格占有的列数
    /// </summary>
    public int ColSpan
    {
      get
      {
        return intColSpan;
      }
      set
      {
        // Clamped the same way against the columns that remain to the right, then raised to at
        // least 1; table layout runs only on a change.
        int intValue = value;
        if(ColIndex + intValue - 1 >= OwnerTable.Columns.Count)
          intValue = OwnerTable.Columns.Count - ColIndex;
        if(intValue < 1)
          intValue = 1;
        if(intColSpan != intValue)
        {
          intColSpan = intValue;
          OwnerTable.ExecuteLayout();
        }
      }
    }

    /// <summary>
    /// 此单元格的宽度
    /// </summary>
    public int CellWidth
    {
      get
      {
        // A single-column cell reads its column width directly; otherwise the spanned column
        // widths are summed, stopping at the table's last column.
        if(intColSpan == 1)
        return OwnerColumn.Width;
        else
        {
          int wid = 0;
          for(int I = ColIndex; I < ColIndex + intColSpan && I < OwnerTable.Columns.Count;I++)
            wid += OwnerTable.Columns[I].Width;
          return wid;
        }
      }
    }

    /// <summary>
    /// 此单元格的高度
    /// </summary>
    public int CellHeight
    {
      get
      {
        // Same approach vertically: a single row's height, or the sum of the spanned row heights,
        // stopping at the last row.
        if(intRowSpan == 1)
        return OwnerRow.Height;
        else
        {
          int wid = 0;
          for(int I = RowIndex; I < RowIndex + intRowSpan && I < OwnerTable.Rows.Count;I++)
            wid += OwnerTable.Rows[I].Height;
          return wid;
        }
      }
    }

    /// <summary>
    /// 控制布局，决定内部元素是否需要改变大小
    /// </summary>
    public override void ExecuteLayout()
    {
      // Skipped while the document is loading, when the cell has no children, or when a layout of
      // this cell is already running.
      if(myOwnerDocument.Loading)
        return;
      if(myItems.Count == 0)
        return;
      if(bolLayouting)
        return;
      bolLayouting = true;
      // Children are laid out first, so myBounds reflects what they need before it is compared
      // with the spanned area.
      base.ExecuteLayout();
      int CellWid = CellWidth;
      // A cell narrower than its span is widened to fill it. A wider cell adds the surplus to the
      // last spanned column, so the table column grows: bounds of 120 against a span of 100 add
      // 20.
      if(myBounds.Width < CellWid)
        myBounds.Width = CellWid;
      else 
        if(myBounds.Width > CellWid)
        LastOwnerColumn.ChangeSize(myBounds.Width - CellWid,0);
      // The same rule applies vertically: the cell stretches to the span height, or the surplus
      // goes to the last spanned row.
      int CellHeigth = CellHeight;
      if(myBounds.Height < CellHeigth)
        myBounds.Height = CellHeigth;
      else
        if(myBounds.Height > CellHeigth)
        LastOwnerRow.ChangeSize(0,myBounds.Height - CellHeigth);
      bolLayouting = false;
    }
    /// <summary>
    /// 行位置，返回行坐标
    /// </summary>
    public int RowIndex
    {
      get
      {
        return myParent.Index;
      }
    }
    /// <summary>
    /// 列位置，返回列坐标
    /// </summary>
    public int ColIndex
    {
      get
      {
        return this.Index;
      }
    }

    /// <summary>
    /// 重定义缩放
    /// </summary>
		public override void Resize()
		{
			base.Resize ();
		}
    /// <summary>
    /// 此元素不能移动
    /// </summary>
		protected override DragRectangle CreateDragRectangle()
		{
			return null;
		}
    /// <summary>
    /// 鼠标移动处理
    /// </summary>
    /// <param name="e">参数</param>
    /// <returns>是否还需要传播</returns>
		public override bool HandleMouseMove(DesignEventArgs e)
		{
      // Within 2 units of the bottom edge the cursor becomes a vertical-resize arrow; otherwise,
      // within 2 units of the right edge, a horizontal one. At the corner the bottom edge wins.
      // Both edge cases return true; elsewhere the base handler decides.
      if(Math.Abs(e.Y - Height) <= 2)
        e.Cursor = System.Windows.Forms.Cursors.SizeNS;
      else
        if(Math.Abs(e.X - Width) <= 2)
        e.Cursor = System.Windows.Forms.Cursors.SizeWE;
      else
      return base.HandleMouseMove(e);
			return true;
		}
    /// <summary>
    /// 鼠标按下处理
    /// </summary>
    /// <param name="e">参数</param>
    /// <returns>是否还需要传播</returns>
		public override bool HandleMouseDown(DesignEventArgs e)
		{
      // Pressing on the bottom edge starts a mouse capture that draws a horizontal guide line. On
      // success, the drag distance is converted from view scale to document units and added to the
      // last spanned row, and the table is laid out again. Invalidating before and after repaints
      // both the old and the new extent.
      if(Math.Abs(e.Y - Height) <= 2)
      {
        MouseCapturer mc = new MouseCapturer();
        mc.ReversibleDrawCallback += new EventHandler(mc_ReversibleDrawCallback);
        if(mc.CaptureMouseMove())
        {
          Size sz = myOwnerDocument.ViewScale.UnTransform(mc.MoveSize);
          OwnerTable.Invalidate();
          LastOwnerRow.ChangeSize(0,sz.Height);
          OwnerTable.ExecuteLayout();
          OwnerTable.Invalidate();
        }
      }
      else
        if(Math.Abs(e.X - Width) <= 2)
      {
        // The right edge works the same way: a vertical guide line, with the converted horizontal
        // drag added to the last spanned column's width.
        MouseCapturer mc = new MouseCapturer();
        mc.ReversibleDrawCallback += new EventHandler(mc2_ReversibleDrawCallback);
        if(mc.CaptureMouseMove())
        {
          Size sz = myOwnerDocument.ViewScale.UnTransform(mc.MoveSize);
          OwnerTable.Invalidate();
          LastOwnerColumn.ChangeSize(sz.Width,0);
          OwnerTable.ExecuteLayout();
          OwnerTable.Invalidate();
        }
      }
      else
			base.HandleMouseDown (e);
			// All branches end here with true, so the event counts as handled.
			return true;
		}

    /// <summary>
    /// Builds a drawer from the cell's text, margins, alignments, font and color, with a
    /// transparent border and background, so only the text is drawn over the fill that RefreshView
    /// paints first.
    /// </summary>
    protected TextDrawer GetDrawer()
    {
      TextDrawer drawer = new TextDrawer();
      drawer.Text = Text;
      drawer.LeftMargin = intLeftMargin;
      drawer.TopMargin = intTopMargin;
      drawer.RightMargin = intRightMargin;
      drawer.BottomMargin = intBottomMargin;
      drawer.Align = intAlign;
      drawer.LineAlign = intLineAlign;
      drawer.Multiline = bolMultiline;
      drawer.Font = myFont;
      drawer.ForeColor = intTextColor;
      drawer.BorderColor = Color.Transparent;
      drawer.BackColor = Color.Transparent;
      return drawer;
    }

    /// <summary>
    /// 刷新大小
    /// </summary>
    /// <param name="g">图形绘图界面</param>
    public override bool RefreshSize(Graphics g)
    {
      // Measures with a drawer that has only the bounds set; RefreshView later replaces TextSize
      // with the measurement from the fully configured drawer.
      base.RefreshSize (g);
      TextDrawer drawer = new TextDrawer();
      drawer.Bounds = myBounds;
      TextSize = drawer.GetSize(g);
      return true;
    }

    /// <summary>
    /// 获取内容的范围
    /// </summary>
    /// <param name="OnlySelection">是否只计算选择的元素</param>
    /// <returns>范围</returns>
    public override Rectangle GetContentBounds(bool OnlySelection)
    {
      // When all content is requested, the measured text rectangle, anchored at the client origin,
      // is merged with the children's bounds, so text alone can enlarge the content.
      Rectangle rect = base.GetContentBounds (OnlySelection);
      if(!OnlySelection)
      {
        if(TextSize.IsEmpty == false)
        {
          Rectangle text = new Rectangle(ClientLeft,ClientTop,TextSize.Width,TextSize.Height);
          rect = Rectangle.Union(rect,text);
          return rect;
        }
      }
      return rect;
    }

    /// <summary>
    /// 刷新视图
    /// </summary>
    /// <param name="e">参数</param>
    /// <returns>是否需要传播</returns>
    public override bool RefreshView(DesignPaintEventArgs e)
    {
      // Paint order: background (light blue when the cell or its row is current, otherwise the
      // border's fill), then the text, then the children, then the border on top.
      bolLayouting = false;
      if(IsCurrent||myParent.IsCurrent)
        e.FillDrawRects(Brushes.LightBlue);
      else
      myBorder.Fill(e);
      //画文字
      TextDrawer drawer = GetDrawer();
      drawer.Bounds = e.ViewBounds;
      drawer.Draw(e.Graphics,e.ClipRect);
      TextSize = drawer.GetSize(e.Graphics);
      base.DrawChildren (e);
      //画边框
      myBorder.Draw(e);

      return true;
    }

    /// <summary>
    /// Draws a horizontal reversible line across the table's full screen width at the pointer's Y;
    /// drawing it again at the same place erases it.
    /// </summary>
    private void mc_ReversibleDrawCallback(object sender, EventArgs e)
    {
      MouseCapturer mc = (MouseCapturer)sender;
      Rectangle rect = OwnerTable.BoundsInScreen;
      ControlPaint.DrawReversibleLine(new Point(rect.Left,mc.CurrentPosition.Y),
        new Point(rect.Right,mc.CurrentPosition.Y),
        Color.SkyBlue);
      
    }
    /// <summary>
    /// Vertical counterpart: a reversible line spanning the table's full screen height at the
    /// pointer's X.
    /// </summary>
    private void mc2_ReversibleDrawCallback(object sender, EventArgs e)
    {
      MouseCapturer mc = (MouseCapturer)sender;
      Rectangle rect = OwnerTable.BoundsInScreen;
      ControlPaint.DrawReversibleLine(new Point(mc.CurrentPosition.X,rect.Top),
        new Point(mc.CurrentPosition.X,rect.Bottom),
        Color.SkyBlue);
      
    }

    #region IFontable 成员
    /// <summary>
    /// 文本内容，字符串
    /// </summary>
    public virtual string Text
    {
      get
      {
        return strText;
      }
      set
      {
        // Only stores the value; callers repaint and re-measure themselves, as EndLabelEdit does.
        strText = value;
      }
    }
    /// <summary>
    /// 字体
    /// </summary>
    public Font Font
    {
      get
      {
        return myFont;
      }
      set
      {
        myFont = value;
      }
    }
    /// <summary>
    /// 颜色
    /// </summary>
    public Color TextColor
    {
      get
      {
        return intTextColor;
      }
      set
      {
        intTextColor = value;
      }
    }
    /// <summary>
    /// 是否多行
    /// </summary>
    public bool Multiline
    {
      get
      {
        return bolMultiline;
      }
      set
      {
        bolMultiline = value;
      }
    }
    /// <summary>
    /// 对齐方式
    /// </summary>
    public StringAlignment Align
    {
      get
      {
        return intAlign;
      }
      set
      {
        intAlign = value;
      }
    }

    /// <summary>
    /// 行对齐
    /// </summary>
    public StringAlignment LineAlign
    {
      get 
      { 
        return intLineAlign;
      }
      set
      {
        intLineAlign = value;
      }
    }
    #endregion

    #region ITextAlignable 成员

    public TalneRia.ContentAlignment TextAlign
    {
      get
      {
          // Presents the same intAlign field through the other alignment type by conversion in
          // both directions.
          return AlignmentConvert.ToContentAlignment(intAlign);
      }
      set
      {
        intAlign = AlignmentConvert.ToStringAlignment(value);
      }
    }

    #endregion

    #region ILabelEditable 成员

    public virtual bool EnableLabelEdit
    {
      get
      {
        // Always true here; a subclass can override it to refuse editing.
        return true;
      }
    }
    protected virtual string EditLabelValue
    {
      get
      {
        // Value handed to the editor and taken back from it; by default it is the cell text.
        return strText;
      }
      set
      {
        strText = value;
      }
    }

    /// <summary>
    /// 开始执行编辑
    /// </summary>
    /// <param name="e">参数</param>
    public virtual void BeginLabelEdit(LabelEditArgs e)
    {
      // When editing is disabled the edit is cancelled. Otherwise the editor gets the cell's
      // colors, a font scaled to the view, and the alignments. It is placed over the cell by
      // converting the absolute bounds to view scale and then to client coordinates.
      if(!EnableLabelEdit)
        e.Cancel = true;
      else
      {
        e.ForeColor = TextColor;
        e.BackColor = myBorder.BackColor;
        e.Font = myOwnerDocument.ViewScale.Transform(Font);
        e.TextAlign = DrawUtil.ToHAlign(intAlign);
        e.Multiline = bolMultiline;
        e.BorderStyle = BorderStyle.FixedSingle;

        Rectangle rect = this.AbsBounds;
        rect = myOwnerDocument.ViewScale.Transform(rect);
        rect.Location = myOwnerDocument.VirtualControl.ViewPointToClient(rect.Location);
        e.Bounds = rect;
        e.LabelValue = EditLabelValue;
        e.LineAlign = intLineAlign;
      }
    }
    /// <summary>
    /// 结束编辑
    /// </summary>
    /// <param name="e">参数</param>
    public virtual void EndLabelEdit(LabelEditArgs e)
    {
      // Only a non-null value that differs from the current one is applied. The order is: store,
      // let subclasses react, repaint the old area, re-measure, repaint the new area, notify the
      // document.
      if(e.NewValue != null && e.NewValue != EditLabelValue)
      {
        EditLabelValue = e.NewValue;
        AcceptEditLabelValue();
        Invalidate();
        RefreshSize();
        Invalidate();
        myOwnerDocument.RaiseChangeElement(this);
      }
    }

    /// <summary>
    /// Hook called after a new label value has been stored; it is empty in this class.
    /// </summary>
    protected virtual void AcceptEditLabelValue()
    {
      
    }
    #endregion
  }
}
