/*
 * Holds border and fill settings for a design element and paints them into DesignPaintEventArgs.
 * Draw strokes only and Fill fills only. Both go through DrawBorder, which picks the geometry from
 * Shape. The settings are stored in and restored from an IPropertyPackage. The static defaults are
 * read when fields initialize, so changing them affects only borders created afterwards. The four
 * side flags shape the outline only for Rectangle and Square. Oval, Circle and the rounded shapes
 * always draw a full outline.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using TalvaRia;

namespace ZenviVio
{
    /// <summary>
    /// 边框, 可以画边框, 可以填充, 多种外型.
    /// </summary>
    public class ElementBorder : IPropertyable
    {
        #region 静态
        /// <summary>
        /// 边框未完整绘制时, 是否用虚线画出区域的外框.
        /// </summary>
        public static bool DrawNoneBorderLine = false;
        /// <summary>
        /// 缺省边线颜色, 空则不绘制.
        /// </summary>
        public static Color DefaultBorderColor = Color.Black;
        /// <summary>
        /// 缺省填充色, 空则不填充, 缺省透明色.
        /// </summary>
        public static Color DefaultBackColor = Color.Transparent;
        #endregion

        #region 成员变量
        /// <summary>
        /// 是否启用.
        /// </summary>
        protected bool bolEnable = true;
        /// <summary>
        /// 边线色, Transpanent 则不绘制.
        /// </summary>
        protected Color intBorderColor = ElementBorder.DefaultBorderColor;
        /// <summary>
        /// 边填充色 Transpanent 则不绘制.
        /// </summary>
        protected Color intBackColor = ElementBorder.DefaultBackColor;
        /// <summary>
        /// 边界外型
        /// </summary>
        protected BorderShapeConst intShape = BorderShapeConst.Rectangle;
        /// <summary>
        /// 划线类型
        /// </summary>
        protected DashStyle intLineDashStyle = DashStyle.Solid;
        /// <summary>
        /// 边线宽度
        /// </summary>
        protected int intBorderWidth = 1;
        /// <summary>
        /// 圆角半径, 只对 RoundedRectangle 有效.
        /// </summary>
        protected int intRoundRadio = 30;
        /// <summary>
        /// 左边框
        /// </summary>
        protected bool bolLeftBorder = true;
        /// <summary>
        /// 上框
        /// </summary>
        protected bool bolTopBorder = true;
        /// <summary>
        /// 右框
        /// </summary>
        protected bool bolRightBorder = true;
        /// <summary>
        /// 下框
        /// </summary>
        protected bool bolBottomBorder = true;
        #endregion

        #region 属性
        /// <summary>
        /// 是否启用.
        /// </summary>
        public bool Enable
        {
            get { return bolEnable; }
            set { bolEnable = value; }
        }
        /// <summary>
        /// Always returns true.
        /// </summary>
        public virtual bool SaveProperties(IPropertyPackage Loader)
        {
            // Each value is written with a default. The dash style and Enable are neither saved
            // nor loaded.
            Loader.SetColor("bordercolor", intBorderColor, SystemColors.ControlText);
            Loader.SetColor("backcolor", intBackColor, SystemColors.Control);
            Loader.SetInteger("borderwidth", intBorderWidth, 1);
            Loader.SetEnum("shape", intShape, BorderShapeConst.Rectangle);
            Loader.SetInteger("roundradio", intRoundRadio, 0);
            Loader.SetBoolean("leftborder", bolLeftBorder, true);
            Loader.SetBoolean("topborder", bolTopBorder, true);
            Loader.SetBoolean("rightborder", bolRightBorder, true);
            Loader.SetBoolean("bottomborder", bolBottomBorder, true);
            return true;
        }//SaveProperties
        /// <summary>
        /// Scalar settings are replaced only when the package reports the key as modified;
        /// otherwise the current field value is kept. Always returns true.
        /// </summary>
        public virtual bool LoadProperties(IPropertyPackage Saver)
        {
            if (Saver.HasModified("bordercolor"))
                intBorderColor = Saver.GetColor("bordercolor", SystemColors.ControlText);
            if (Saver.HasModified("backcolor"))
                intBackColor = Saver.GetColor("backcolor", SystemColors.Control);
            if (Saver.HasModified("borderwidth"))
                intBorderWidth = Saver.GetInteger("borderwidth", 1);
            if (Saver.HasModified("shape"))
                intShape = (BorderShapeConst)Saver.GetEnum("shape", BorderShapeConst.Rectangle);
            if (Saver.HasModified("roundradio"))
                intRoundRadio = Saver.GetInteger("roundradio", 0);
            // The sides are read even when absent: a side left out was saved as its default, on,
            // while an element such as the label starts with all sides off.
            bolLeftBorder = Saver.GetBoolean("leftborder", true);
            bolTopBorder = Saver.GetBoolean("topborder", true);
            bolRightBorder = Saver.GetBoolean("rightborder", true);
            bolBottomBorder = Saver.GetBoolean("bottomborder", true);
            return true;
        }//LoadProperties
        /// <summary>
        /// 线型 Line Dash Sytle
        /// </summary>
        public DashStyle LineDashStyle
        {
            get { return intLineDashStyle; }
            set { intLineDashStyle = value; }
        }
        /// <summary>
        /// 边线宽度
        /// </summary>
        public int BorderWidth
        {
            get { return intBorderWidth; }
            set { intBorderWidth = value; }
        }
        /// <summary>
        /// 圆角半径, 只对 RoundedRectangle 有效.
        /// </summary>
        public int RoundRadio
        {
            get { return intRoundRadio; }
            set { intRoundRadio = value; }
        }
        /// <summary>
        /// 边线外型
        /// </summary>
        public BorderShapeConst Shape
        {
            get { return intShape; }
            set { intShape = value; }
        }
        /// <summary>
        /// 边线颜色
        /// </summary>
        public Color BorderColor
        {
            get { return intBorderColor; }
            set { intBorderColor = value; }
        }
        /// <summary>
        /// 填充色
        /// </summary>
        public Color BackColor
        {
            get { return intBackColor; }
            set { intBackColor = value; }
        }
        /// <summary>
        /// 是否有全边框? 若该属性为真, 其它边框属性也为真.
        /// </summary>
        public bool AllBorder
        {
            get
            {
                // True only when all four sides are on; a mix of sides makes both AllBorder and
                // NoBorder false.
                return bolLeftBorder && bolTopBorder && bolRightBorder && bolBottomBorder;
            }
            set
            {
                // Assigning false does nothing; this setter can only turn all sides on.
                if (value)
                {
                    bolLeftBorder = true; bolTopBorder = true;
                    bolRightBorder = true; bolBottomBorder = true;
                }
            }
        }
        /// <summary>
        /// 是否无边框? 若该属性为真, 其它边框属性也为假.
        /// </summary>
        public bool NoBorder
        {
            get
            {
                return !bolLeftBorder && !bolTopBorder && !bolRightBorder && !bolBottomBorder;
            }
            set
            {
                // Assigning false does nothing; this setter can only turn all sides off.
                if (value)
                {
                    bolLeftBorder = false; bolTopBorder = false;
                    bolRightBorder = false; bolBottomBorder = false;
                }
            }
        }
        /// <summary>
        /// 是否左边框
        /// </summary>
        public bool LeftBorder
        {
            get { return bolLeftBorder; }
            set { bolLeftBorder = value; }
        }
        /// <summary>
        /// 是否顶边框
        /// </summary>
        public bool TopBorder
        {
            get { return bolTopBorder; }
            set { bolTopBorder = value; }
        }
        /// <summary>
        /// 是否右边框
        /// </summary>
        public bool RightBorder
        {
            get { return bolRightBorder; }
            set { bolRightBorder = value; }
        }
        /// <summary>
        /// 是否底边框
        /// </summary>
        public bool BottomBorder
        {
            get { return bolBottomBorder; }
            set { bolBottomBorder = value; }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 求居中的正方形
        /// </summary>
        /// <param name="Bounds">矩形</param>
        /// <returns>限制的边框.</returns>
        protected Rectangle GetSquare(Rectangle Bounds)
        {
            // Trims the longer side and centres what remains, using integer division. A rectangle
            // at X 0, 100 wide and 40 high becomes X 30, 40 by 40. With a width of 61, X moves by
            // 10. A square falls through to the else branch unchanged.
            if (Bounds.Width > Bounds.Height)
            {
                Bounds.X += (Bounds.Width - Bounds.Height) / 2;
                Bounds.Width = Bounds.Height;
            }
            else
            {
                Bounds.Y += (Bounds.Height - Bounds.Width) / 2;
                Bounds.Height = Bounds.Width;
            }
            return Bounds;
        }//GetSquare
        /// <summary>
        /// 画边框
        /// </summary>
        /// <param name="e"></param>
        public void Draw(DesignPaintEventArgs e)
        {
            this.DrawBorder(e, true, false);
        }//Draw
        /// <summary>
        /// 填充
        /// </summary>
        /// <param name="e"></param>
        public void Fill(DesignPaintEventArgs e)
        {
            this.DrawBorder(e, false, true);
        }//Fill
        /// <summary>
        /// 填充并画边框
        /// </summary>
        protected void DrawBorder(DesignPaintEventArgs e, bool DrawBorder, bool FillBorder)
        {
            // Draws nothing when the border is disabled or the args have no DrawRects.
            if (!bolEnable) return;
            if (e.DrawRects == null) return;
            Pen MyPen = null;
            SolidBrush MyBrush = null;
            if (DrawBorder)
            {
                // A pen is only made when the border colour has nonzero alpha and the width is
                // positive.
                if (intBorderColor.A != 0 && intBorderWidth > 0)
                {
                    //画线
                    MyPen = new Pen(intBorderColor, intBorderWidth);
                    MyPen.DashStyle = intLineDashStyle;
                }
                // When the static switch is on, a dashed control-colour rectangle marks the full
                // ViewBounds whenever no pen exists or a side is off. This happens for every
                // shape, not just rectangles.
                if (DrawNoneBorderLine)
                    if (MyPen == null || !this.AllBorder)
                    {
                        //画空边框
                        using (Pen emptyPen = new Pen(SystemColors.Control))
                        {
                            emptyPen.DashStyle = DashStyle.Dash;
                            e.Graphics.DrawRectangle(emptyPen, e.ViewBounds);
                        }//using
                    }
            }//if DrawBorder
            // A brush is only made when filling was asked for and the back colour has nonzero
            // alpha.
            if (FillBorder && intBackColor.A != 0) MyBrush = new SolidBrush(intBackColor);
            // Nothing to paint; returning here leaves no pen or brush to dispose.
            if (MyPen == null && MyBrush == null) return;
            Rectangle ViewBounds = e.ViewBounds;
            //画路径中的边界.
            switch (intShape)
            {
                case BorderShapeConst.Rectangle:
                    // Rectangles use the args' own fill and draw helpers, and the draw helper
                    // takes the four side flags so only the enabled sides are stroked.
                    if (MyBrush != null) e.FillDrawRects(MyBrush, e.ViewBounds);
                    if (MyPen != null)
                        e.DrawDrawRects(MyPen, e.ViewBounds, bolLeftBorder, bolTopBorder, bolRightBorder, bolBottomBorder);
                    break;
                case BorderShapeConst.Square:
                    ViewBounds = GetSquare(e.ViewBounds);
                    if (MyBrush != null) e.FillDrawRects(MyBrush, ViewBounds);
                    if (MyPen != null)
                        e.DrawDrawRects(MyPen, ViewBounds, bolLeftBorder, bolTopBorder, bolRightBorder, bolBottomBorder);
                    break;
                case BorderShapeConst.Oval:
                    // Oval fills and strokes the ellipse inscribed in the whole ViewBounds.
                    if (MyBrush != null) e.Graphics.FillEllipse(MyBrush, e.ViewBounds);
                    if (MyPen != null) e.Graphics.DrawEllipse(MyPen, e.ViewBounds);
                    break;
                case BorderShapeConst.Circle:
                    // Circle uses the centred square from GetSquare, so it touches only the
                    // shorter sides of the bounds.
                    ViewBounds = GetSquare(ViewBounds);
                    if (MyBrush != null) e.Graphics.FillEllipse(MyBrush, ViewBounds);
                    if (MyPen != null) e.Graphics.DrawEllipse(MyPen, ViewBounds);
                    break;
                case BorderShapeConst.RoundedRectangle:
                case BorderShapeConst.RoundedSquare:
                    if (intShape == BorderShapeConst.RoundedSquare) ViewBounds = GetSquare(ViewBounds);
                    // The outline runs counter-clockwise: top-left, bottom-left, bottom-right,
                    // top-right. Each corner arc sits in a RoundRadio-by-RoundRadio box, 30 by 30
                    // by default. GraphicsPath joins the end of each arc to the next line, so the
                    // outline stays in one piece.
                    GraphicsPath path = new GraphicsPath();
                    //左上
                    path.AddArc(ViewBounds.Left, ViewBounds.Top,
                        intRoundRadio, intRoundRadio, 270, -90);
                    path.AddLine(ViewBounds.Left, ViewBounds.Top + intRoundRadio,
                        ViewBounds.Left, ViewBounds.Bottom - intRoundRadio);
                    //左下
                    path.AddArc(ViewBounds.Left, ViewBounds.Bottom - intRoundRadio,
                        intRoundRadio, intRoundRadio, 180, -90);
                    path.AddLine(ViewBounds.Left + intRoundRadio, ViewBounds.Bottom,
                        ViewBounds.Right - intRoundRadio, ViewBounds.Bottom);
                    //右下
                    path.AddArc(ViewBounds.Right - intRoundRadio, ViewBounds.Bottom - intRoundRadio,
                        intRoundRadio, intRoundRadio, 90, -90);
                    path.AddLine(ViewBounds.Right, ViewBounds.Bottom - intRoundRadio,
                        ViewBounds.Right, ViewBounds.Top + intRoundRadio);
                    //右上
                    path.AddArc(ViewBounds.Right - intRoundRadio, ViewBounds.Top,
                        intRoundRadio, intRoundRadio, 0, -90);
                    path.AddLine(ViewBounds.Right - intRoundRadio, ViewBounds.Top,
                        ViewBounds.Left + intRoundRadio, ViewBounds.Top);
                    // Closes the figure from the top edge back to the first arc, so the fill
                    // covers the whole shape.
                    path.CloseAllFigures();
                    if (MyBrush != null) e.Graphics.FillPath(MyBrush, path);
                    if (MyPen != null) e.Graphics.DrawPath(MyPen, path);
                    // The path is released once it has been painted.
                    path.Dispose();
                    break;
            }//switch
            // The pen and brush are only disposed here after the switch. A shape with no case
            // paints nothing but still reaches this step.
            if (MyPen != null) MyPen.Dispose();//Dispose;
            if (MyBrush != null) MyBrush.Dispose();
        }//DrawBorder
        #endregion
    }//classt
}//namespace
