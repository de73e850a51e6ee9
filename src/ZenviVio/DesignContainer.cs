/*
 * Provides three design-surface containers and one layout manager. DesignExpendableContainer draws
 * a caption with a 10-pixel toggle box. Clicking the box flips Expended, which saves the client
 * height and sets it to 0 when collapsing and restores it when expanding; children are drawn only
 * while expanded. DesignFlowLayout works only at runtime: it hands the parent's visible children,
 * minus those hidden at runtime, to a FlowLayoutContainer sized to the parent's client area, and
 * keeps the height that container reports. DesignGridContainer sets 30-pixel margins on every side
 * and, when drawn, fills its client border.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TalneRia;
using ZenviVio;
using Windows32;

namespace ZenviVio {
    /// <summary>
    /// 可伸展容器，标题区域可以用来折叠或伸开，伸开时显示加入的控件
    /// 伸开时的高度从容器属性的ClientHeight中获取
    /// </summary>
    public class DesignExpendableContainer : DesignCaptionContainer {

        /// <summary>
        /// Client height saved when the container collapses and restored when it expands; it starts
        /// at 0.
        /// </summary>
        protected int intContentHeight = 0;    //内容高度
        protected bool bolExpended = true;    //是否扩展开
        /// <summary>
        /// Extra inset added to the left margin by ClientLeft and taken off the width by
        /// ClientWidth.
        /// </summary>
        protected int intIndent = 10;   //缩进量

        public DesignExpendableContainer() {
        }


        #region "Properties"
        //缩进量
        public int Indent {
            get {
                return intIndent;
            }
            set {
                intIndent = value;
            }
        }

        //内容左边界
        public override int ClientLeft {
            get {
                // With a left margin of 5 and an indent of 10, the client area starts at x = 15.
                return intLeftMargin + intIndent;
            }
        }

        //内容宽度
        public override int ClientWidth {
            get {
                // The indent is subtracted along with both margins: width 200, margins 5 and 5 and
                // indent 10 give 180. The setter adds the same three back, so setting 180 restores
                // a width of 200.
                return myBounds.Width - intLeftMargin - intRightMargin - intIndent;
            }
            set {
                myBounds.Width = value + intLeftMargin + intRightMargin + intIndent;
            }
        }

        //是否扩展开
        public bool Expended {
            get {
                return bolExpended;
            }
            set {
                // Only a real change does anything, so assigning the current value leaves the
                // saved height untouched.
                if (bolExpended != value) {
                    bolExpended = value;
                    // Invalidate is called once before and once after the height changes, so it
                    // runs at the old height and at the new one.
                    Invalidate();
                    if (bolExpended) {
                        ClientHeight = intContentHeight;
                    } else {
                        // Collapsing with ClientHeight 120 keeps 120 in intContentHeight and drops
                        // the client height to 0; expanding later puts 120 back.
                        intContentHeight = ClientHeight;
                        ClientHeight = 0;
                    }
                    Invalidate();
                }
            }
        }

        #endregion


        #region "Event Handler"

        //伸缩框区域
        protected Rectangle ExpendedBoxRect {
            get {
                // A 10x10 box 2 pixels right of the left margin, in the element's own coordinates,
                // which is the space HandleClick tests clicks in; CustomDraw shifts it by the view
                // location before drawing.
                Rectangle rect = new Rectangle(intLeftMargin+2, 0, 10, 10);
                // Centred vertically in the caption: a caption top of 0 and a CaptionHeight of 20
                // give Y = 5.
                rect.Y = CaptionRectangle.Top + (CaptionHeight - rect.Height) / 2;
                return rect;
            }
        }

        public override bool HandleClick(DesignEventArgs e) {
            // A click inside the toggle box flips the state and is reported as handled; any other
            // click goes to the base caption handling.
            if (ExpendedBoxRect.Contains(e.X, e.Y)) {
                Expended = !Expended;
                return true;
            }
            return base.HandleClick(e);
        }
        #endregion

        #region "Draw"

        protected override Rectangle CaptionTextRectangle {
            get {
                Rectangle rect = base.CaptionTextRectangle;
                // Moves the caption text 15 pixels right to clear the toggle box: base X 5 and
                // width 100 become X 20 and width 85.
                rect.X += 15;
                rect.Width -= 15;
                return rect;
            }
        }

        protected override void CustomDraw(DesignPaintEventArgs e) {
           
            // The drawing order matters. The background comes first, then the children, then the
            // caption band over them, the toggle box, the icon and the text, and the border last
            // so it stays on top.
            myBorder.Fill(e);
            //绘制扩展内容
            if (bolExpended) {
                // Children are skipped while collapsed, matching the client height of 0.
                DrawChildren(e);
            }
            //绘制标题
            Rectangle rect = CaptionRectangle;
            rect.Offset(e.ViewBounds.Location);
            using (SolidBrush backBrush = new SolidBrush(CaptionBackColor)) {
                e.FillDrawRects(backBrush, rect);
            }

            Rectangle rectExpend = ExpendedBoxRect;
            // rectExpend is still in element coordinates here, so its Right is a distance from the
            // element's edge. With a left margin of 0 the box ends at 12, and a caption at view X
            // 100 with width 200 leaves text starting at X 115 with width 183.
            rect.Width = rect.Width - rectExpend.Right - 5;
            rect.X = rect.X + rectExpend.Right + 3;
            rectExpend.Offset(e.ViewBounds.Location);

            //绘制扩展图标
            if (e.IntersectsWithDrawRects(rectExpend)) { 
                DrawUtil.StaticDrawExpendHandle(e.Graphics, rectExpend, bolExpended);
            }
            //绘制图标
            if (myIcon != null) {
                // Each part is painted only where it overlaps the regions being redrawn. The icon
                // sits at the left of the text area, centred vertically, and the text area then
                // shrinks by the icon's width.
                if (e.IntersectsWithDrawRects(new Rectangle(rect.Location, myIcon.Size))) 
                    e.Graphics.DrawImage(myIcon, rect.Left, rect.Top + (rect.Height - myIcon.Size.Height) / 2);
                rect.Offset(myIcon.Width, 0);
                rect.Width -= myIcon.Width;
            }
            //绘制标题
            if (e.IntersectsWithDrawRects(rect)) {
                using (StringFormat format = new StringFormat()) {
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    using (SolidBrush fontBrush = new SolidBrush(CaptionColor)) {
                        e.Graphics.DrawString(Text, myFont,
                            fontBrush, new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height),
                            format);
                    }
                }
            }
            myBorder.Draw(e);
        }

        #endregion
    }

    /// <summary>
    /// 流式容器
    /// 对子控件自动按行排列布局的容器
    /// </summary>
    public class DesignFlowLayout : DesignLayoutManager {

        #region "Constructer"
        public DesignFlowLayout() {
        }
        #endregion

        #region "Properties"

        protected bool bolHFlow = true;     //水平排列

        public bool HFlow {
            get {
                return bolHFlow;
            }
            set {
                bolHFlow = value;
            }
        }

        protected int intSpacing = 0;        //元素之间的间隔

        public int Spacing {
            get {
                return intSpacing;
            }
            set {
                intSpacing = value;
            }
        }

        protected int intLineSpacing = 0;    //行之间的间隔

        public int LineSpacing {
            get {
                return intLineSpacing;
            }
            set {
                intLineSpacing = value;
            }
        }

        protected TalneRia.ContentAlignment intAlign = TalneRia.ContentAlignment.Left;    //对齐方式

        public TalneRia.ContentAlignment Align {
            get {
                return intAlign;
            }
            set {
                intAlign = value;
            }
        }

        protected TalneRia.ContentAlignment intLineAlign = TalneRia.ContentAlignment.Left;    //行与行之间的对齐方式

        public TalneRia.ContentAlignment LineAlign {
            get {
                return intLineAlign;
            }
            set {
                intLineAlign = value;
            }
        }

        protected TalneRia.ContentAlignment intLineInnerAlign = TalneRia.ContentAlignment.Left;    //行内对齐方式

        public TalneRia.ContentAlignment LineInnerAlign {
            get {
                return intLineInnerAlign;
            }
            set {
                intLineInnerAlign = value;
            }
        }

        protected int intContentHeight = 0;        //内容高度

        public int ContentHeight {
            get {
                return intContentHeight;
            }
        }

        #endregion

        #region "Methods"
        public override void Layout() {
            if (myParent == null || !bolEnable)
                return;
            base.Layout();
            // The base layout still runs in design mode, but the flow arrangement below is applied
            // only outside it.
            if (myParent.DesignMode)
                return;
            FlowLayoutContainer flowContainer = new FlowLayoutContainer();
            // The flow starts at the parent's client origin and is as wide as the parent's client
            // area; no height is set here, and the resulting height is read back after the lines
            // are built.
            flowContainer.Left = myParent.ClientLeft;
            flowContainer.Top = myParent.ClientTop;
            flowContainer.Width = myParent.ClientWidth;
            flowContainer.Align = intAlign;
            flowContainer.LineAlign = intLineAlign;
            flowContainer.LineInnerAlign = intLineInnerAlign;
            flowContainer.Spacing = intSpacing;
            flowContainer.LineSpacing = intLineSpacing;
            foreach (DesignElement element in myParent.VisibleItems) {
                // Elements flagged invisible at runtime are left out, so they take up no room in
                // the flow.
                if (!element.InvisibleAtRuntime)
                    flowContainer.Add(element, null);
            }
            flowContainer.RefreshLinesWithoutSplitBlank();
            // Kept for ContentHeight as the total height the flow container reports after building
            // its lines.
            intContentHeight = flowContainer.Height;
        }
        #endregion
    }

    /// <summary>
    /// 网格容器
    /// </summary>
    public class DesignGridContainer : DesignElementContainer {

        /// <summary>
        /// Border filled over the client area in CustomDraw, separate from myBorder.
        /// </summary>
        protected ElementBorder myClientBorder = new ElementBorder();
        //网格线样式
        protected Color intGridLineColor = Color.Black;
        /// <summary>
        /// Grid step values along X and Y, each 10 by default, stored and exposed as properties.
        /// </summary>
        protected float fXBigStep = 10f;
        protected float fXSmallStep = 10f;
        protected float fYBigStep = 10f;
        protected float fYSmallStep = 10f;
       

        public DesignGridContainer() : base() {
            // Margins of 30 on each side leave a band around the client area.
            myBorder = new ElementBorder();
            intLeftMargin = 30;
            intTopMargin = 30;
            intBottomMargin = 30;
            intRightMargin = 30;
        }

        public ElementBorder ClientBorder {
            get { 
                return myClientBorder;
            }
        }

        public Color GridLineColor {
            get {
                return intGridLineColor;
            }
            set {
                intGridLineColor = value;
            }
        }

        #region 网格线样式
        public float XBigStep {
            get {
                return fXBigStep;
            }
            set {
                fXBigStep = value;
            }
        }

        public float XSmallStep {
            get {
                return fXSmallStep;
            }
            set {
                fXSmallStep = value;
            }
        }

        public float YBigStep {
            get {
                return fYBigStep;
            }
            set {
                fYBigStep = value;
            }
        }

        public float YSmallStep {
            get {
                return fYSmallStep;
            }
            set {
                fYSmallStep = value;
            }
        }
        #endregion

        protected override void CustomDraw(DesignPaintEventArgs e) {
            Rectangle rect = ClientRectangle;
            rect.Offset(e.ViewBounds.Location);
            //绘制边界线
            myClientBorder.Fill(e);
        }
    }
}
