/*
 * Base for check-box and radio-button design elements. It keeps a checked flag, a group name, the
 * box's side, a flat style and a box size, and loads and saves the group and checked values
 * through a property package before handing the rest to the text-control base. When drawn, it
 * places a square box at the left or right of the view bounds, vertically centred, and draws the
 * text in the remaining width. Subclasses choose between a check box and a radio button through
 * CheckBoxStyle.
 */
namespace ZenviVio.ControlBase
{
	using System.Drawing;
	using System.Windows.Forms;
	using ZenviVio;
	using JalroRia;
	using TalvaRia;
	public abstract class DesignCheckBoxBase:DesignTextControl
	{
		protected bool bolLeftBox=true;
		public bool LeftBox
		{
			get
			{
				return bolLeftBox;
			}
			set
			{
				bolLeftBox=value;
			}
		}
		protected bool bolChecked=false;
		public bool Checked
		{
			get
			{
				return bolChecked;
			}
			set
			{
				bolChecked=value;
				// Only the checked state reports a change through UIPropertyChange; the other
				// setters just store their value.
				UIPropertyChange();
			}
		}
		protected string strGroup="";
		public string Group
		{
			get
			{
				return strGroup;
			}
			set
			{
				strGroup=value;
			}
		}
		/// <summary>
		/// Each key is read only when the package marks it as modified, so unmodified values keep
		/// their current state before the base class reads the shared text properties.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			if(Loader.HasModified("group"))
				strGroup=Loader.GetString("group");
			if(Loader.HasModified("checked"))
				bolChecked=Loader.GetBoolean("checked",true);
			return base.LoadProperties (Loader);
		}

		public override bool SaveProperties(IPropertyPackage Saver)
		{
			Saver.SetString("group",strGroup);
			Saver.SetBoolean("checked",bolChecked,true);
			return base.SaveProperties (Saver);
		}

		protected bool bolFloatStyle=false;
		public bool FloatStyle
		{
			get
			{
				return bolFloatStyle;
			}
			set
			{
				bolFloatStyle=value;
			}
		}
		protected int intBoxSize=16;
		public int BoxSize
		{
			get
			{
				return intBoxSize;
			}
			set
			{
				intBoxSize=value;
			}
		}
		public DesignCheckBoxBase()
		{
			intBorderStyle=BorderStyle.None;
			intAlign=StringAlignment.Near;//水平靠左
			intLineAlign =StringAlignment.Center;//垂直对齐靠中
			// The 16-pixel field default is replaced by the width of the system menu check mark.
			intBoxSize=SystemInformation.MenuCheckSize.Width;
		}

		/// <summary>
		/// True draws a check box, false a radio button.
		/// </summary>
		public abstract bool CheckBoxStyle
		{
			get;
		}
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			DrawBackGround(e);//绘制背景
			Rectangle rcBox=new Rectangle(0,0,intBoxSize,intBoxSize);//生成一个Rectangle矩形实例
			// Example: with view bounds Left 10, Top 20, Width 100, Height 30 and a 13-pixel box,
			// a left box gets X 10, a right box gets X 110-13=97, and both get Y 20+(30-13)/2=28.
			if(bolLeftBox)
				rcBox.X=e.ViewBounds.Left;
			else
				rcBox.X=e.ViewBounds.Right-rcBox.Width;//设置Rectangle矩形实例的X为控件本身宽度-矩形的宽度。
			rcBox.Y=e.ViewBounds.Top+(e.ViewBounds.Height-rcBox.Height)/2;
			ButtonState sta=ButtonState.Normal;//表示绘图的按钮样式位Normal
			if(bolFloatStyle)//如果设置的是浮动格式
				sta=sta| ButtonState.Flat ;//则绘图按钮样式加入Flat，表示平整显示
			if(bolChecked)//如果设置的是选中
				sta=sta| ButtonState.Checked ;//则绘图按钮样式加入Checked，表示选中
			if(CheckBoxStyle)//是复选框
				ControlPaint.DrawCheckBox(e.Graphics,rcBox,sta);//绘制复选按钮
			else//不是复选框，是其它框，如选择框
				ControlPaint.DrawRadioButton(e.Graphics,rcBox,sta);//绘制选择框
			// The text area is the view width minus the box width and starts just right of the
			// box; in the example above it spans 23..110 for a left box.
			RectangleF	rcText=new RectangleF(rcBox.Right,e.ViewBounds.Top,e.ViewBounds.Width-rcBox.Width,e.ViewBounds.Height);//创建一个RectangleF实例rcText，表示文本输出区域
			// With the box on the right, the text starts at the left edge and ends where the box
			// begins, 10..97 in the example.
			if(!bolLeftBox)//如果框不在左边，则置文本水平输出位置为控件自身的Left属性
				rcText.X=e.ViewBounds.Left;
			StringFormat	fmt=GetFormat();//定义字符串格式
			SolidBrush b=new	SolidBrush(TextColor);//设置刷子
			if(Enable)//如果是使用
				e.Graphics.DrawString(Text,myFont,b,rcText,fmt);//按字符串格式绘制字符
			else//不使用
				ControlPaint.DrawStringDisabled(e.Graphics,Text,Font,DisableColor,rcText,fmt);//绘制禁止样式字符
			b.Dispose();
			fmt.Dispose();
			DrawBorder(e);//绘制边框
		}
	}
}
