using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ZenviVio
{
    /// <summary>
    /// Label mouse edit event info.
    /// </summary>
    public class LabelEditArgs
    {

        /// <summary>
        /// The Default Value be passed to editor controls
        /// </summary>
        public string LabelValue = null;

        /// <summary>
        /// The new value from your edit controls.
        /// </summary>
        public string NewValue = null;

        /// <summary>
        /// TRUE to cancel modify, The NewValue will equals 'LabelValue'.
        /// </summary>
        public bool Cancel = false;

        /// <summary>
        /// The current document object
        /// </summary>
        public DesignDocument Document = null;

        /// <summary>
        /// The current mouse position.
        /// </summary>
        public Point MousePosition = Point.Empty;

        /// <summary>
        /// The flag to alert sender object the editor control bounds has been changed. default is false.
        /// </summary>
        public bool CustomSetEditor = false;

        /// <summary>
        /// The editor control fore color
        /// </summary>
        public Color ForeColor = Control.DefaultForeColor;

        /// <summary>
        /// The editor control back color
        /// </summary>
        public Color BackColor = Control.DefaultBackColor;

        /// <summary>
        /// The editor control font
        /// </summary>
        public Font Font = Control.DefaultFont;

        /// <summary>
        /// The label text align within its bounds
        /// </summary>
        public HorizontalAlignment TextAlign = HorizontalAlignment.Left;

        /// <summary>
        /// The more line align with its bounds
        /// </summary>
        public StringAlignment LineAlign = StringAlignment.Near;

        /// <summary>
        /// The border style of editor control.
        /// </summary>
        public BorderStyle BorderStyle = BorderStyle.FixedSingle;

        /// <summary>
        /// TRUE to expend current line
        /// </summary>
        public bool Multiline = false;

        /// <summary>
        /// The edit control bounds
        /// </summary>
        public Rectangle Bounds = Rectangle.Empty;  

        /// <summary>
        /// 用户自己的Edit控件
        /// </summary>
        public TextBox EditControl = null;

        /// <summary>
        /// 对象
        /// </summary>
        public ILabelEditable Sender = null;

        /// <summary>
        /// 结束句柄，负责释放资源
        /// </summary>
        public EventHandler OnEndEditHandler = null;

        /// <summary>
        /// Set the editor control format
        /// </summary>
        internal void SetEditorControl()
        {
            if (this.EditControl != null)
            {
                // Only fully opaque colors are copied, because a TextBox does not accept a
                // transparent back color. Partly transparent values leave the control's own colors
                // in place.
                if (this.ForeColor.A == 255) this.EditControl.ForeColor = this.ForeColor;
                if (this.BackColor.A == 255) this.EditControl.BackColor = this.BackColor;
                // A null Font keeps the control's current font.
                if (this.Font != null) this.EditControl.Font = this.Font;
                this.EditControl.TextAlign = this.TextAlign;
                this.EditControl.BorderStyle = this.BorderStyle;
                this.EditControl.Bounds = this.Bounds;
                // The editor starts with LabelValue as its text.
                this.EditControl.Text = this.LabelValue;
                this.EditControl.Multiline = this.Multiline;
                // A single-line TextBox takes its height from the font, so it may not fill Bounds.
                // The spare height is placed by LineAlign: Center splits it above and below, Far
                // moves the box to the bottom, Near keeps the top. Example: Top=10, Height=40 and
                // a 20-pixel box centred give Top=20.
                if (this.EditControl.Height != this.Bounds.Height)
                {
                    if (this.LineAlign == StringAlignment.Center)
                        this.EditControl.Top = this.Bounds.Top + (this.Bounds.Height - this.EditControl.Height) / 2;
                    else if (this.LineAlign == StringAlignment.Far)
                        this.EditControl.Top = this.Bounds.Bottom - this.EditControl.Height;
                }
            }//if
        }//SetEditorControl
    }//LabelEditArgs


    /// <summary>
    /// 鼠标移动拖动信息
    /// </summary>
    public class MouseDragInfo
    {
        public bool MouseDown = false;
        /// <summary>
        /// new MouseButtons() is the zero value, MouseButtons.None.
        /// </summary>
        public MouseButtons MouseButtons = new MouseButtons();
        public Point StartPoint = Point.Empty;
        public Point LastPoint = Point.Empty;
        public Point EndPoint = Point.Empty;
    }
}//namespace
