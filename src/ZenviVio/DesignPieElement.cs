/*
 * Builds a pie chart on the design surface. Before every hit test, resize and paint,
 * DesignPieElement rebuilds its PieDrawer's item list from its children. Each child is a
 * DesignPieItemElement wrapping one PieItem, and its bounds are set to the pie rectangle.
 * DesignPieTextElement finds the first pie among its siblings, shares that pie drawer's items with
 * its own label drawer, and can grow its height to fit them. DesignStyle stores a background
 * colour and a bottom border style for an owner element.
 */
using System;
using System.Drawing;
using PellaZoChart;
using TalneRia;
using Windows32;
using System.Windows.Forms;

namespace ZenviVio {
    /// <summary>
    /// 饼图元素
    /// </summary>
    public class DesignPieElement : DesignElementContainer {
        #region "Constructor"
        public DesignPieElement() : base() {
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Holds the slice list and geometry; the item border properties below read and write
        /// straight through to it.
        /// </summary>
        protected PieDrawer myDrawer = new PieDrawer();         //饼图绘制器

        public PieDrawer Drawer {
            get {
                return myDrawer;
            }
        }

        public Color ItemBorderColor {
            get {
                return myDrawer.ItemBorderColor;
            }
            set {
                myDrawer.ItemBorderColor = value;
            }
        }

        public int ItemBorderWidth {
            get {
                return myDrawer.ItemBorderWidth;
            }
            set {
                myDrawer.ItemBorderWidth = value;
            }
        }

        public System.Drawing.Drawing2D.DashStyle ItemBorderDashStyle {
            get {
                return myDrawer.ItemBorderDashStyle;
            }
            set {
                myDrawer.ItemBorderDashStyle = value;
            }
        }


        protected StringAlignment intAlign = StringAlignment.Near;              //文字的垂直排列方式

        public StringAlignment Align {
            get {
                return intAlign;
            }
            set {
                intAlign = value;
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// 颜色设置
        /// </summary>
        public static readonly Color[] ItemColors = {
                                Color.Green, Color.Blue, Color.Red,
                                Color.Purple, Color.Cyan, Color.Pink,
                                Color.LightBlue, Color.PaleVioletRed, Color.SeaGreen, Color.Yellow
                                };
        public static Color GetColor(int index) {
            // Wraps the index into the 10 colours in both directions. An index of 12 gives 2
            // (Red); -1 stays -1 after %, so 10 is added and gives 9 (Yellow).
            index %= ItemColors.Length;
            if (index < 0)
                index += ItemColors.Length;
            return ItemColors[index];
        }

        protected virtual DesignPieItemElement CreateElement(string strTagName) {
            // The tag name is ignored; every created child is a plain pie item.
            return new DesignPieItemElement();
        }

        private void RefreshPieItems() {
            // The list is cleared first so each call rebuilds it from the current children without
            // duplicates.
            myDrawer.ClearItem();
            Rectangle rect = ClientRectangle;
            // The drawer is first sized at the origin so PieRectangle comes out relative to the
            // client area, and each item receives that rectangle as its bounds.
            myDrawer.Bounds = new Rectangle(0,0,rect.Width,rect.Height);
            Rectangle pieRect = myDrawer.PieRectangle;
            // Every child must be a DesignPieItemElement: the foreach casts each one, and any
            // other type throws InvalidCastException.
            foreach (DesignPieItemElement pieItem in myItems) {
                myDrawer.AddItem(pieItem.PieItem);
                pieItem.Bounds = pieRect;
            }
            // After the items are added, the drawer is placed at the element's X and Top plus the
            // client offset, before RefreshItems runs.
            myDrawer.Left = myBounds.X + ClientLeft;
            myDrawer.Top = myBounds.Top + ClientTop;
            myDrawer.RefreshItems();
        }

        #region "根据坐标确定实例中项目被选中的部分，重载下来，以只计算饼型的部分"

        protected override int GetDragHit(int x, int y) {
            // Refreshed first so the pie rectangle reflects the current size.
            RefreshPieItems();
            int hit = base.GetDragHit(x, y);
            // When the base test returns -2, a point farther from the pie centre than half the pie
            // width counts as a miss (-1). For a pie at (10,10,100,100) the centre is (60,60), and
            // a shifted point at (130,60) lies 70 away, beyond 50.
            if (hit == -2) {
                Rectangle pieRect = myDrawer.PieRectangle;
                int spanx = MathCommon.Distance(
                    x + myBounds.Left, y + myBounds.Top, 
                    pieRect.Left + pieRect.Width / 2, pieRect.Top + pieRect.Height / 2);
                if (spanx > pieRect.Width/2)
                    return -1;
            }
            return hit;
        }

        #endregion

        public override bool RefreshSize() {
			RefreshPieItems();
            return true;
		}

        public override bool RefreshSize(Graphics g) {
			RefreshPieItems();
            return true;
		}

        protected override void CustomDraw(DesignPaintEventArgs e)  {
            RefreshPieItems();
            int absLeft = myParent.AbsLeft;
            int absTop = myParent.AbsTop;
            // The drawer is moved by the parent's absolute position only for painting and then
            // moved back, so its stored position stays parent-relative.
            myDrawer.Offset(absLeft, absTop);
			myDrawer.Draw(e.Graphics,e.ClipRect);
            myDrawer.Offset(-absLeft, -absTop);
        }
        #endregion

    }
   
    public class DesignPieItemElement : DesignElement {

        public DesignPieItemElement() : base() {
        }

        protected PieItem myPieItem = new PieItem();

        public PieItem PieItem {
            get {
                return myPieItem;
            }
        }


        #region "属性"

        public string Text {
            get {
                return myPieItem.Text;
            }
            set {
                myPieItem.Text = value;
            }
        }

        public Color FillColor {
            get {
                return myPieItem.FillColor;
            }
            set {
                myPieItem.FillColor = value;
            }
        }

        public double Value {
            get {
                return myPieItem.Value;
            }
            set {
                myPieItem.Value = value;
            }
        }

        public override bool Transparent {
            get {
                return true;
            }
        }

        public override bool InitDesignProperty() {
            // The defaults come from the item's index: index 3 gives the id pieitem3, the colour
            // Purple and a value of 1.
            strID = "pieitem" + Index.ToString();
            Text = "图表成员" + Index.ToString();
            FillColor = DesignPieElement.GetColor(Index);
            Value = 1;
            return true;
        }
        #endregion

        #region "方法"
        public override bool TestPoint(int x, int y) {
            // The point is shifted by the pie element's Left and Top before the PieItem tests it.
            x += myParent.Left;
            y += myParent.Top;
            return myPieItem.TestPoint(x, y);
        }
        #endregion
    }

    /// <summary>
    /// 饼图文字元素
    /// </summary>
    public class DesignPieTextElement : DesignRectangleElement, IFontable {
        public DesignPieTextElement()
            : base() {
                myBorder = new ElementBorder();
        }

        #region "Fields"
        protected LabelTextGroupDrawer myDrawer = new LabelTextGroupDrawer();
        #endregion

        #region "Properties"

        public LabelTextGroupDrawer Drawer {
            get {
                return myDrawer;
            }
        }

        public int BarSize {
            get {
                return myDrawer.BarSize;
            }
            set {
                myDrawer.BarSize = value;
            }
        }


        public int ItemSpacing {
            get {
                return myDrawer.ItemSpacing;
            }
            set {
                myDrawer.ItemSpacing = value;
            }
        }


        public Color TextColor {
            get {
                return myDrawer.TextColor;
            }
            set {
                myDrawer.TextColor = value;
            }
        }

        public Font Font {
            get {
                return myDrawer.Font;
            }
            set {
                myDrawer.Font = value;
            }
        }

        protected bool bolAutoSize = false;
        public bool AutoSize {
            get {
                return bolAutoSize;
            }
            set {
                bolAutoSize = value;
            }
        }

        public StringAlignment LineAlign {
            get {
                return myDrawer.LineAlign;
            }
            set {
                myDrawer.LineAlign = value;
            }
        }

        public DesignPieElement PieElement {
            get {
                // Searches the parent's items, so the pie must be a sibling; the first one found
                // wins, and null means there is none.
                foreach (DesignElement element in myParent.Items) {
                    if (element is DesignPieElement)
                        return (DesignPieElement)element;
                }
                return null;
            }
        }

        #endregion

        #region "Methods"

        
		public override bool RefreshSize(Graphics g) {
			// Without a sibling pie nothing is measured, but true is still returned.
			DesignPieElement pie = PieElement;
			if (pie == null)
				return true;
			myDrawer.Items = pie.Drawer.Items;
			myDrawer.RefreshSize();
            if (myDrawer.ContentHeight > 0 && bolAutoSize)
                SetClientSize(-1, myDrawer.ContentHeight);
			return true;
		}

		protected override void CustomDraw(DesignPaintEventArgs e) {
            // The base draw runs first, so the labels paint over it; on every paint the drawer
            // takes the current view bounds and the pie's items.
            base.CustomDraw(e);
			DesignPieElement pie = PieElement;
			if (pie == null)
				return;
			myDrawer.Items = pie.Drawer.Items;
			myDrawer.Bounds = e.ViewBounds;
			myDrawer.Draw(e.Graphics,e.ClipRect);
		}

        #endregion
    }

    /// <summary>
    /// 项目样式
    /// </summary>
    public class DesignStyle {

        public DesignStyle() {
        }
        protected DesignElement myOwnerElement = null;
        /// <summary>
        /// Defaults to a transparent background and no bottom border.
        /// </summary>
        protected System.Drawing.Color intBackGroundColor = System.Drawing.Color.Transparent;
        protected System.Windows.Forms.ButtonBorderStyle intBorderBottomStyle = System.Windows.Forms.ButtonBorderStyle.None;

        #region "Properties"

        public DesignElement OwnerElement {
            get {
                return myOwnerElement;
            }
            set {
                myOwnerElement = value;
            }
        }
        
        /// <summary>
        /// 背景颜色
        /// </summary>
        public System.Drawing.Color S_backgroundColor {
            get {
                return intBackGroundColor;
            }
            set {
                intBackGroundColor = value;
            }
        }
        /// <summary>
        /// 底部边框的样式
        /// </summary>
        public System.Windows.Forms.ButtonBorderStyle S_borderBottomStyle {
            get {
                return intBorderBottomStyle;
            }
            set {
                intBorderBottomStyle = value;
            }
        } 
        #endregion
    }
}
