/*
 * Draws text either with a single GDI+ DrawString call when FastDraw is on, or by measuring each
 * character and flowing the characters into lines with custom wrapping. In flow mode, RefreshSize
 * measures every character with the supplied Graphics and passes the list to a flow container. The
 * container breaks lines on width, on newline characters and on punctuation rules, and avoids
 * splitting runs of ASCII letters and digits. CustomDraw then paints each character at its
 * computed position, skipping those outside the areas being redrawn, so RefreshSize must run first
 * for flow mode to have lines.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using TalneRia;
using JalroRia;
using System.Drawing.Text;

namespace ZenviVio
{
  /// <summary>
  /// DesignTextElement 的外观设计扩充版本，实现了文字突出的效果
  /// </summary>
	public class DesignTextElementExt : DesignTextElement
	{
    
    /// <summary>
    /// 字符
    /// </summary>
    protected class DesignTextChar : IRectangleable
    {
      /// <summary>
      /// Holds one character with its measured width and height; the flow container sets its
      /// position later.
      /// </summary>
      public DesignTextChar(char c,int vWidth,int vHeight)
      {
        Char = c;
        intWidth = vWidth;
        intHeight = vHeight;
      }
      public char Char = ' ';
      protected int intLeft = 0;
      protected int intTop = 0;
      protected int intWidth = 0;
      protected int intHeight = 0;

      #region IRectangleable 成员

      public int Left
      {
        get
        {
          return intLeft;
        }
        set
        {
          intLeft = value;
        }
      }

      public int Top
      {
        get
        {
          return intTop;
        }
        set
        {
          intTop = value;
        }
      }

      public int Width
      {
        get
        {
          return intWidth;
        }
        set
        {
          intWidth = value;
        }
      }

     
      public int Height
      {
        get
        {
          return intHeight;
        }
        set
        {
          intHeight = value;
        }
      }

      #endregion
      public override string ToString()
      {
        return Char.ToString();
      }
    }
    public DesignTextElementExt()
    {
      // Multiline is on by default for this element.
      bolMultiline = true;
    }
    
    protected ArrayList myChars = new ArrayList();
    /// <summary>
    /// 文字流式布局容器
    /// </summary>
    protected class TextFlowlayoutContainer : FlowLayoutContainer
    {
      /// <summary>
      /// 将一个字符数组装换为文字片段
      /// </summary>
      public void AddRange(ArrayList myChars)
      {
        // Scans the characters while adding up the line width, with Spacing after each. A line
        // ends when the character doesn't fit, when a pair that must stay together doesn't fit, at
        // a newline character, or at the last character.
        int linestart = 0;
        int lineWidth = 0;
        for(int I = 0; I< myChars.Count; I++)
        {
          DesignTextChar ch = (DesignTextChar)myChars[I];
          DesignTextChar next = null;
          if(I < myChars.Count - 1)
            next = (DesignTextChar)myChars[I + 1];
          // A tab's width depends on how far along the current line it falls.
          if(ch.Char == '\t')
            ch.Width = DrawUtil.GetTabWidth(lineWidth);
          bool NeedNewLine = false;
          bool ForceNewLine = false;
          if(this.intWidth - lineWidth < ch.Width)
            NeedNewLine = true;
          else
          {
            // If the next character cannot start a line, or this one cannot end a line, the two
            // must fit together; otherwise the break happens before them.
            if(next != null)
              if(!CanBeLineHead(next) || !CanBeLineEnd(ch))
                if(this.intWidth - lineWidth < (ch.Width + next.Width + Spacing))
                NeedNewLine = true;
            if(IsNewLine(ch))
            {
              NeedNewLine = true;
              ForceNewLine = true;
            }
          }
          lineWidth = lineWidth + ch.Width + Spacing;
          if(NeedNewLine || I == myChars.Count - 1)
          {
            if(I == myChars.Count - 1) //last line
              ForceNewLine = true;
            // For a width break, the search goes back from the previous character to a character
            // that isn't an ASCII letter or digit, and the line ends there. In "ab cd" overflowing
            // at "d", the line ends after the space and "cd" moves down. If no such character
            // exists, or it is the first on the line, the line ends at the current character.
            if(!ForceNewLine)
            {
              int splitAtIndex = I;
              bool bolNeedSplitAt = false; 
              splitAtIndex = I - 1;
              for(; splitAtIndex >=0 && splitAtIndex >= linestart; splitAtIndex--)
              {
                char ch1 = ((DesignTextChar)myChars[splitAtIndex]).Char;
                if((ch1 < 'a' || ch1 > 'z')
                  && (ch1 < 'A' || ch1 > 'Z')
                  && (ch1 < '0' || ch1 > '9'))
                {
                  bolNeedSplitAt = true;
                  break;
                }
                if(splitAtIndex == linestart)
                {
                  bolNeedSplitAt = false;
                  break;
                }
              }
            
              if(splitAtIndex == linestart)
                splitAtIndex = I;
              if(bolNeedSplitAt)
                I = splitAtIndex;
            
            }
            Line myLine = NewLine();
            myLine.OwnerContainer = this;
            for(int J = linestart; J<=I;J++)
              myLine.Add((DesignTextChar)myChars[J]);
            linestart = I + 1;
            lineWidth = 0;
          }
        }
      }
      /// <summary>
      /// 判断此字符是否可以放在行首
      /// </summary>
      public override bool CanBeLineHead(IRectangleable element)
      {
        // Characters in this list are kept off the start of a line.
        DesignTextChar ch = (DesignTextChar)element;
        if("!),.:;?]}¨·ˇˉ―‖’”…∶、。〃々〉》」』】〕〗！＂＇），．：；？］｀｜｝～￠"
          .IndexOf(ch.Char) >= 0)
          return false;
        else
          return true;
      }
      /// <summary>
      /// 判断此字符是否可以放在行尾
      /// </summary>
      public override bool CanBeLineEnd(IRectangleable element)
      {
        DesignTextChar ch = (DesignTextChar)element;
        // Characters in this list are kept off the end of a line.
        if("([{·‘“〈《「『【〔〖（．［｛￡￥".IndexOf(ch.Char) >= 0)
          return false;
        else
          return true;
      }
      /// <summary>
      /// 判断此字符是否是回车换行符
      /// </summary>
      public override bool IsNewLine(IRectangleable element)
      {
        DesignTextChar ch = (DesignTextChar)element;
        if(ch.Char == '\r' || ch.Char == '\n')
          return true;
        else
          return false;
      }
    }
    protected TextFlowlayoutContainer myContainer = new TextFlowlayoutContainer();
    protected int intLineSpacing = 0;
    /// <summary>
    /// 行间距
    /// </summary>
    public int LineSpacing
    {
      get 
      { 
        return intLineSpacing; 
      }
      set 
      { 
        intLineSpacing = value; 
      }
    }
    protected int intSpacing = 0;
    /// <summary>
    /// 文字间距
    /// </summary>
    public int Spacing
    {
      get
      {
        return intSpacing;
      }
      set
      {
        intSpacing = value;
      }
    }

    protected bool bolFastDraw = false;

    /// <summary>
    /// 使用快速显示
    /// </summary>
    public bool FastDraw
    {
      get
      {
        return bolFastDraw;
      }
      set
      {
        bolFastDraw = value;
      }
    }

    /// <summary>
    /// 刷新大小
    /// </summary>
    /// <param name="g">图形绘图界面</param>
    public override bool RefreshSize(Graphics g)
    {
      // Without a Graphics nothing can be measured, so the method reports false.
      if(g == null)
        return false;
      if(bolFastDraw)
      {
        string s = Text;
        // In fast mode only the height is updated, from the text wrapped at the client width,
        // rounded up.
        SizeF size = g.MeasureString(s,myFont,ClientWidth);
        ClientHeight = (int)Math.Ceiling(size.Height);
        return true;
      }
      else
      {
        // The container is cleared and given the client rectangle and text settings before
        // characters are added; with AutoSize on, its height follows the text.
        myContainer.Lines.Clear();
        myContainer.Left =ClientLeft;
        myContainer.Top = ClientTop;
        myContainer.Width = ClientWidth;
        myContainer.Height = ClientHeight;
        myContainer.Spacing = intSpacing;
        myContainer.LineSpacing = intLineSpacing;
        myContainer.Align = intTextAlign;
        myContainer.LineAlign = intTextLineAlign;
        myContainer.AutoHeight = bolAutoSize;

        string s = Text;
        if(s == null)
          return false;
        // Carriage returns are removed, so a CRLF pair gives a single break from its \n.
        s = StringFormatHelper.RemoveChar(s,'\r');
        SizeF chr = new Size(0,0);
        g.TextRenderingHint = TextRenderingHint.AntiAlias;
      
        ArrayList myChars = new ArrayList();
        for(int i=0;i<s.Length;i++)
        {
          char c = s[i];
          // Space and backspace use the default format because the typographic format gives
          // trailing whitespace no width; other characters use the typographic format for tight
          // widths, rounded up.
          if(c == ' ' || c == '\b')
            chr = g.MeasureString(c.ToString(),myFont,1000,StringFormat.GenericDefault);
          else
            chr = g.MeasureString(c.ToString(),myFont,1000,StringFormat.GenericTypographic);
          myChars.Add(new DesignTextChar(c,(int)Math.Ceiling(chr.Width),(int)chr.Height));
        }
        myContainer.AddRange(myChars);
        myContainer.LastLineSplitBlank = false;
        myContainer.RefreshLines();
        // With AutoSize, the client height takes the height the container reached after laying out
        // its lines.
        if(bolAutoSize)
          ClientHeight = myContainer.Height;
        return true;
      }
    }

    /// <summary>
    /// 绘制内容
    /// </summary>
    /// <param name="e">参数</param>
    protected override void CustomDraw(DesignPaintEventArgs e)
    {
      if(bolFastDraw)
      {
        // The client rectangle is moved into view coordinates and the text is drawn in one call,
        // with only horizontal alignment applied.
        RectangleF rect = new RectangleF(ClientLeft,ClientTop,ClientWidth,ClientHeight);
        rect.Offset(e.ViewBounds.Left,e.ViewBounds.Top);
        
        using(StringFormat format = new StringFormat())
        {
          format.Alignment = AlignmentConvert.ToStringAlignment(intTextAlign);
          using(SolidBrush br = new SolidBrush (intTextColor))
                e.Graphics.DrawString(Text,myFont,br,rect,format);
        }
      }
      else
      {
        Rectangle drect = Rectangle.Empty;
        // Every character box uses the font's line height, and a character is drawn only if its
        // box touches a rectangle being redrawn.
        drect.Height = (int)myFont.GetHeight(e.Graphics);
        int left = e.ViewBounds.Left;
        using(SolidBrush br = new SolidBrush (intTextColor))
        {
          //画每一行
          foreach(FlowLayoutContainer.Line line in myContainer.Lines)
          {
            drect.Y = e.ViewBounds.Top + line.Top;
            foreach(DesignTextChar ch in line)
            {
              drect.Width = ch.Width;
              drect.X = left + ch.Left;
              if(e.IntersectsWithDrawRects(drect))
                e.Graphics.DrawString(ch.Char.ToString(),myFont,br,
                  drect.Left,drect.Top,StringFormat.GenericDefault);
            }
          }
        }
      }
    }

    /// <summary>
    /// 开始编辑
    /// </summary>
    /// <param name="e">参数</param>
    public override void BeginLabelEdit(LabelEditArgs e)
    {
      base.BeginLabelEdit (e);
      // After the base setup, the editor's alignments are replaced with this class's own alignment
      // fields, converted to the editor's types.
      if(!e.Cancel)
      {
        e.LineAlign = AlignmentConvert.ToStringAlignment(intTextLineAlign);
        e.TextAlign = AlignmentConvert.ToHorizontalAlignment(intTextAlign);
      }
    }

    /// <summary>
    /// Horizontal alignment used by both drawing modes and by the editor.
    /// </summary>
    protected TalneRia.ContentAlignment intTextAlign = TalneRia.ContentAlignment.Left;

    /// <summary>
    /// Line alignment passed to the flow container and to the editor.
    /// </summary>
    protected TalneRia.ContentAlignment intTextLineAlign = TalneRia.ContentAlignment.Left;
    /// <summary>
    /// 文字对齐方式
    /// </summary>
    public override TalneRia.ContentAlignment TextAlign
    {
      get
      {
        return intTextAlign;
      }
      set
      {
        intTextAlign = value;
      }
    }
    /// <summary>
    /// 行对齐方式
    /// </summary>
    public TalneRia.ContentAlignment TextLineAlign
    {
      get
      {
        return intTextLineAlign;
      }
      set
      {
        intTextLineAlign = value;
      }
    }
    protected ArrayList myLines = new ArrayList();

	}
}
