/*
 * Base for text-bearing design elements. It holds enable state, background colour, border style
 * and alignment, and loads and saves these with text, colour, font, ID and bounds through a
 * property package. Subclasses draw by calling DrawBackGround, then drawing text with a
 * StringFormat from GetFormat, then DrawBorder. SupportBorder and RaiseBorder let them decide
 * whether a border style is stored and whether a 3D border looks raised. RefreshMargin keeps the
 * four margins in step with the border style.
 */
namespace ZenviVio.ControlBase
{
	using System.Text;
	using System.Drawing;
	using System.Windows.Forms;
	using JalroRia;
	using ZenviVio;
	using TalvaRia;
	public abstract class DesignTextControl:DesignTextElement
	{
		public DesignTextControl()
		{
			// SupportBorder is virtual, so this constructor already sees a subclass override;
			// subclass constructors run afterwards and can still set a border style.
			if(!SupportBorder)//如果不支持边框，则设置边框样式为无
				intBorderStyle=BorderStyle.None;
			myBorder.BorderWidth=0;
		}
		#region 属性操作
		/// <summary>
		/// Each key is read only when marked modified. Border style is read only when supported,
		/// bounds are always read, and the element is invalidated only when the change comes from
		/// the UI.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			if(Loader.HasModified("text"))
				strText=Loader.GetString("text");
			if(SupportBorder)
			{
				if(Loader.HasModified("borderstyle"))
					intBorderStyle=(BorderStyle)Loader.GetEnum("borderstyle",BorderStyle.None);
			}
			if(Loader.HasModified("textcolor"))
				intTextColor=Loader.GetColor("textcolor",SystemColors.ControlText);
			if(Loader.HasModified("backcolor"))
				intBackColor=Loader.GetColor("backcolor",SystemColors.Control);
			if(Loader.HasModified("font"))
				myFont=Loader.GetFont("font",DefaultFont);
			if(Loader.HasModified("align"))
				intAlign=(StringAlignment)Loader.GetEnum("align",StringAlignment.Near);
			if(Loader.HasModified("linealign"))
				intLineAlign=(StringAlignment)Loader.GetEnum("linealign",StringAlignment.Near);
			if(Loader.HasModified("id"))
				strID=Loader.GetString("id");
			if(Loader.HasModified("enable"))
				bolEnable=Loader.GetBoolean("enable",true);
			ReadBounds(Loader);
			if(Loader.FromUI)
				Invalidate();
			return true;
		}
		/// <summary>
		/// Unlike loading, saving always writes every value; the border style is written only when
		/// supported.
		/// </summary>
		public override bool SaveProperties(IPropertyPackage Saver)
		{
			Saver.SetString("text",Text);
			if(SupportBorder)
				Saver.SetEnum("borderstyle",intBorderStyle,BorderStyle.None);
			Saver.SetBoolean("enable",bolEnable,true);
			Saver.SetColor("textcolor",intTextColor,SystemColors.ControlText);
			Saver.SetColor("backcolor",intBackColor,SystemColors.Control);
			Saver.SetFont("font",myFont,DefaultFont);
			Saver.SetEnum("align",intAlign,StringAlignment.Near);
			Saver.SetEnum("linealign",intLineAlign,StringAlignment.Near);
			WriteBounds(Saver);
			Saver.SetString("id",strID);
			return true;
		}
		#endregion
		#region 绘图处理
		#region 重载方法
		#region 绘图执行
		/// <summary>
		/// A new StringFormat is returned on each call, and the caller disposes it. Single-line
		/// text gets LineLimit, so partly visible lines are not drawn, and ampersand hotkey
		/// prefixes are shown.
		/// </summary>
		protected override System.Drawing.StringFormat GetFormat()
		{
			StringFormat fmt=new StringFormat(StringFormat.GenericDefault);
			fmt.Alignment=intAlign;
			fmt.LineAlignment=intLineAlign;
			if(!bolMultiline)
				fmt.FormatFlags=StringFormatFlags.LineLimit;
			fmt.HotkeyPrefix=System.Drawing.Text.HotkeyPrefix.Show;
			return fmt;
		}
		#endregion
		#endregion
		#region 绘制方法
		/// <summary>
		/// Disabled text is drawn with this colour; by default it matches the background.
		/// </summary>
		public virtual Color DisableColor
		{
			get
			{
				return BackColor;
			}
		}
		#region 属性
		/// <summary>
		/// 是否可用
		/// </summary>
		protected bool bolEnable=true;
		public bool Enable
		{
			get
			{
				return bolEnable;
			}
			set
			{
				bolEnable=value;
				// Enable reports through UIPropertyChange, BackColor calls Invalidate, and
				// BorderStyle only recomputes margins.
				UIPropertyChange();
			}
		}
		/// <summary>
		/// Control背景色
		/// </summary>
		protected System.Drawing.Color intBackColor=System.Drawing.SystemColors.Control;
		public System.Drawing.Color BackColor
		{
			get
			{
				return intBackColor;
			}
			set
			{
				intBackColor=value;
				Invalidate();
			}
		}
		/// <summary>
		/// 边框样式
		/// </summary>
		protected BorderStyle intBorderStyle=BorderStyle.None;
		public BorderStyle BorderStyle
		{
			get
			{
				return intBorderStyle;
			}
			set
			{
				intBorderStyle=value;
				RefreshMargin();
			}
		}
		/// <summary>
		/// Fixed3D uses the system 3D border width on all four sides, for example 2 pixels each;
		/// FixedSingle uses 1, and any other style uses 0.
		/// </summary>
		protected void RefreshMargin()
		{
			if(intBorderStyle==BorderStyle.Fixed3D)
				intLeftMargin=SystemInformation.Border3DSize.Width;
			else if(intBorderStyle==BorderStyle.FixedSingle)
				intLeftMargin=1;
			else
				intLeftMargin=0;
			intTopMargin=intLeftMargin;
			intRightMargin=intLeftMargin;
			intBottomMargin=intLeftMargin;
		}
		public ContentAlignment ContentAlign
		{
			get
			{
				// The two alignments map onto the nine ContentAlignment values; any combination
				// not listed yields TopLeft.
				if(intAlign==StringAlignment.Near && intLineAlign==StringAlignment.Near)//Alignment字符串水平对齐为左，LineAlignment为上
					return ContentAlignment.TopLeft;
				if(intAlign==StringAlignment.Near && intLineAlign==StringAlignment.Center)//Alignment字符串水平对齐为左，LineAlignment为中
					return ContentAlignment.MiddleLeft;
				if(intAlign==StringAlignment.Near && intLineAlign==StringAlignment.Far)//Alignment字符串水平对齐为左，LineAlignment为下
					return ContentAlignment.BottomLeft;
				if(intAlign==StringAlignment.Center && intLineAlign==StringAlignment.Near)//LineAlignment为上
					return ContentAlignment.TopCenter;
				if(intAlign==StringAlignment.Center && intLineAlign==StringAlignment.Center)//LineAlignment为中
					return ContentAlignment.MiddleCenter;
				if(intAlign==StringAlignment.Center && intLineAlign==StringAlignment.Far)//LineAlignment为下
					return ContentAlignment.BottomCenter;
				if(intAlign==StringAlignment.Far && intLineAlign==StringAlignment.Near)//LineAlignment为上
					return ContentAlignment.TopRight;
				if(intAlign==StringAlignment.Far && intLineAlign==StringAlignment.Center)//LineAlignment为中
					return ContentAlignment.MiddleRight;
				if(intAlign==StringAlignment.Far && intLineAlign==StringAlignment.Far)//LineAlignment为下
					return ContentAlignment.BottomRight;
				return ContentAlignment.TopLeft;
			}
		}
		/// <summary>
		/// 是否浮起
		/// </summary>
		protected virtual bool RaiseBorder
		{
			get
			{
				// This only decides whether DrawBorder draws a Fixed3D border raised or sunken.
				return true;
			}
		}
		/// <summary>
		/// 是否支持边框
		/// </summary>
		protected virtual bool SupportBorder
		{
			get
			{
				// When false, the constructor clears the border style, and borderstyle is skipped
				// in both LoadProperties and SaveProperties.
				return true;
			}
		}
		protected virtual void DrawBackGround(DesignPaintEventArgs e)
		{
			SolidBrush b=new SolidBrush(BackColor);//设置刷子，为背景色
			// The whole view bounds are filled, border area included, so the border must be drawn
			// afterwards.
			e.FillDrawRects(b,e.ViewBounds);//按用户的边界绘图
			b.Dispose();
		}
		protected virtual void DrawBorder(DesignPaintEventArgs e)
		{
			// FixedSingle draws a one-pixel WindowText rectangle, Fixed3D draws a 3D border whose
			// raised or sunken look comes from RaiseBorder, and None draws nothing.
			if(intBorderStyle==BorderStyle.FixedSingle)
				e.Graphics.DrawRectangle(SystemPens.WindowText,e.ViewBounds);
			else if(intBorderStyle==BorderStyle.Fixed3D)
				DrawUtil.DrawBorder3D(e.Graphics,e.ViewBounds,RaiseBorder);
		}
		#endregion
		#endregion
		#endregion
	}
}
