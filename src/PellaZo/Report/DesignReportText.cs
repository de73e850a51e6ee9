/*
 * A report text box with no border by default. Its stored text is variable-expanded only while
 * printing, and it is written to HTML as a styled span. When a page line cuts through it, the line
 * moves to the top of the laid-out text line it would split. If that position falls at or above
 * the client top, the line moves to the element's top instead.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Printing;

using ZenviVio;
using JalroRia;
using TalvaRia;
using TalneRia;
using PellaZo.Report;

namespace PellaZo.Report 
{
	/// <summary>
	/// 报表文本框
	/// DesignReportText
	/// </summary>
	public class DesignReportText:DesignTextElementExt
	{
		#region ===构造函数===
		//构造函数
		public DesignReportText()
		{	
			// A fresh border marked NoBorder, so a new text box draws no frame until one is set.
			myBorder=new ElementBorder();
			myBorder.NoBorder=true;
		}
		#endregion
		
		#region ===Xml标记===
		/// <summary>
		/// Xml标记
		/// </summary>
		public override string TagName
		{
			get{return "reporttext";}
		}
		/// <summary>
		/// The element is never sized shorter than 30.
		/// </summary>
		public override int MinHeight
		{
			get{return 30;}
		}
		#endregion

		#region ===文字===
		public override string Text
		{
			get 
			{
				DesignReportDocument doc=(DesignReportDocument)myOwnerDocument;
				if (doc.Printing)
					return doc.ExecuteVariableString(strText);
				else
					return strText;
			}
			set
			{
				base.Text=value;
				// The text is drawn from its laid-out lines: a running script's text is laid out
				// again before the repaint.
				if (myOwnerDocument.RunningScript)
					RefreshSize();
			}
		}
		#endregion

		#region ===修正换页===
		/// <summary>
		/// 修正换页
		/// </summary>
		/// <param name="info">换页信息</param>
		internal override void FixPageLine(PageLineInfo info)
		{
			if (this.FixPageLineForNewPage_ConvertPageLine(info))
				return;
			Rectangle mbrct=AbsBounds;
			// The else below pairs with the inner if. The line search therefore runs only for a
			// matching rectangle whose break lies below the client top.
			if (info.Match(mbrct)) 
				if (info.Pos<=mbrct.Top+ClientTop)
				info.Pos=mbrct.Top;
			else
			{
				bool bolFind=false;
				// Line tops are relative to the element, so mbrct.Top is added. The first line
				// starting below Pos means the previous line contains Pos, and the break moves to
				// that line's top. Example: top 200, lines at 0, 20 and 40, Pos 235. The line at
				// 40 gives 240 > 235, so Pos becomes 220.
				for (int i=0;i<myContainer.Lines.Count;i++)
					if (myContainer.Lines[i].Top+mbrct.Top>info.Pos)
				{
					if (i>0)
						info.Pos=myContainer.Lines[i-1].Top+mbrct.Top;
					else
						info.Pos=mbrct.Top;
					
					bolFind=true;
					break;
				}
				
				// If no line starts below Pos, Pos is in or past the last line. It moves to the
				// last line's top only when that line's bottom is still below Pos.
				if (!bolFind&&myContainer.Lines.Count>0)
					if (myContainer.Lines.LastLine.Bottom+mbrct.Top>info.Pos)
					info.Pos=myContainer.Lines.LastLine.Top+mbrct.Top;
				
				if (info.Pos<=mbrct.Top+ClientTop) //这种情况是无法切开,确切地说是不应该切开
					info.Pos=mbrct.Top;
			}
		}
		#endregion

		#region ===属性存取===
		/// <summary>
		/// Defaults: both alignments Left, spacing and line spacing 0, autosize and fastdraw false,
		/// coverpageline true. SaveProperties writes these same defaults.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			ReportUtil.LoadCommonProperties(Loader,this);
			strText=Loader.GetLongString("text");
			intTextAlign=(TalneRia.ContentAlignment)Loader.GetEnum("textalign",TalneRia.ContentAlignment.Left);
			intTextLineAlign=(TalneRia.ContentAlignment)Loader.GetEnum("textlinealign",TalneRia.ContentAlignment.Left);
			intSpacing=Loader.GetInteger("spacing",0);
			intLineSpacing=Loader.GetInteger("linespacing",0);
			bolAutoSize=Loader.GetBoolean("autosize",false);
			bolFastDraw=Loader.GetBoolean("fastdraw",false);
			bolCoverPageLine=Loader.GetBoolean("coverpageline",true);
			return true;
		}

		public override bool SaveProperties(IPropertyPackage Saver)
		{
			ReportUtil.SaveCommonProperties(Saver,this);
			Saver.SetLongString("text",strText);
			Saver.SetEnum("textalign",intTextAlign,TalneRia.ContentAlignment.Left);
			Saver.SetEnum("textlinealign",intTextLineAlign,TalneRia.ContentAlignment.Left);
			Saver.SetInteger("spacing",intSpacing,0);
			Saver.SetInteger("linespacing",intLineSpacing,0);
			Saver.SetBoolean("autosize",bolAutoSize,false);
			Saver.SetBoolean("fastdraw",bolFastDraw,false);
			Saver.SetBoolean("coverpageline",bolCoverPageLine,true);
			return true;
		}
		#endregion			
		#region ===打印===
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteStartElement("span");
			myBuilder.WriteAttributeString("id",this.strID);
			myBuilder.BeginWriteStyle();
			myBuilder.WritePaddingStyle(this);
			myBuilder.WriteBorderStyle(this);
			// A multiline box always writes its size, passing !bolAutoSize, and adds word
			// wrapping. A single-line box writes its size only when autosize is off.
			if (bolMultiline)
			{
				myBuilder.WriteSizeStyle(this,!bolAutoSize);
				myBuilder.WriteStyleItem("word-wrap:break-word"); //英文自动换行;
			}
			else if (!bolAutoSize)
				myBuilder.WriteSizeStyle(this,false);

			myBuilder.WriteAlignStyle(intTextAlign);
			myBuilder.WriteVAlignStyle(intTextLineAlign);

			myBuilder.EndWriteStyle();
			// Uses the Text getter, so variables are expanded when the document is printing.
			myBuilder.WriteText(this.Text,myFont,intTextColor);
			myBuilder.WriteEndElement();
		}


		#endregion
	}
}
