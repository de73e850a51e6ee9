/*
 * Computes and paints a strip of Height pixels just above the document's current element, but only
 * when that element asks for one. A press on the strip starts a move of the whole element. Enable
 * reads CurrentObject from OwnerDocument on each call and stores it in OwnerElement. Bounds,
 * RefreshView and HandleMouseDown all depend on that, so OwnerDocument must be set before any of
 * them is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviVio
{
    /// <summary>
    /// 拖动条
    /// </summary>
    class ElementDragBar
    {
        /// <summary>
        /// Set only as a side effect of reading Enable.
        /// </summary>
        private DesignElement OwnerElement = null;
        public DesignDocument OwnerDocument = null;
        private int intHeight = 20;
        private Color intForeColor = Color.Black;
        /// <summary>
        /// Red at alpha 170 of 255, so what is behind the strip shows through.
        /// </summary>
        private Color intBackColor = Color.FromArgb(170,Color.Red);
        private Color intBorderColor = Color.Black;
        public ElementDragBar()
        {
        }
        public bool Enable
        {
            get {
                // Reading Enable also refreshes the cached owner element, so the bar always
                // follows the current selection.
                this.OwnerElement = this.OwnerDocument.CurrentObject;
                return this.OwnerElement != null && this.OwnerElement.NeedDragBar; 
            }
        }
        public Rectangle Bounds
        {
            get
            {
                if (!this.Enable) return Rectangle.Empty;
                Rectangle rect = this.OwnerElement.AbsBounds;
                // Moved up by its own height and then reduced to that height. An element at (50,
                // 100, 80, 30) gives a bar at (50, 80, 80, 20).
                rect.Offset(0, -this.intHeight);
                rect.Height = this.intHeight;
                return rect;
            }
        }
        public int Height
        {
            get { return this.intHeight; }
            set { this.intHeight = value; }
        }
        public Color ForeColor
        {
            get { return this.intForeColor; }
            set { this.intForeColor = value; }
        }
        public Color BackColor
        {
            get { return this.intBackColor; }
            set { this.intBackColor = value; }
        }
        public Color BorderColor
        {
            get { return this.intBorderColor; }
            set { this.intBorderColor = value; }
        }

        public void RefreshView(Graphics g,Rectangle ClipRectangle)
        {
            if (!this.Enable) return;
            JalroRia.LabelDrawer LDraw = new JalroRia.LabelDrawer(this.Bounds,this.OwnerElement.LabelText);
            // The icon is looked up in the document's image list by the index the document gives
            // for the element.
            LDraw.IconImage = this.OwnerDocument.ImageList[this.OwnerDocument.GetImageIndex(this.OwnerElement)];
            LDraw.BackColor = this.intBackColor;
            LDraw.ForeColor = this.intForeColor;
            LDraw.BorderColor = this.intBorderColor;
            LDraw.LeftMargin = 2; 
            LDraw.Draw(g,ClipRectangle);
        }//RefreshView
        public bool HandleMouseDown(int x,int y,MouseButtons Buttons)
        {
            if (this.Enable)
                if (this.Bounds.Contains(x, y))
                {
                    // A hit starts a move of the element and returns true so the caller treats the
                    // press as taken. A miss or a disabled bar returns false.
                    this.OwnerElement.CaptureMouseMove(-1);  //移动完整一个
                    return true;
                }
            return false;
        }//HandleMouseDown
    }//classt
}//namespace
