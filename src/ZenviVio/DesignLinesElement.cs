/*
 * Represents a polyline whose vertices, kept in a PointBuffer in the parent's coordinates, define
 * its position and size. Bounds, Left and Top are computed from the points, and setting them
 * shifts every point; the Width and Height setters change nothing. Drawing joins the points and,
 * for the current element in design mode, adds a drag handle on each vertex. Hit tests check the
 * vertex handles first and then each segment within a tolerance based on the line width. A mouse
 * press on a handle drags that vertex, a press on a segment drags the whole line, and the capturer
 * callback draws a reversible rubber-band preview.
 */
using System;
using TalneRia;
using System.Drawing;
using System.Windows.Forms;
using Windows32;

namespace ZenviVio {
    /// <summary>
    /// 直线元素
    /// </summary>
    public class DesignLinesElement : DesignLineElement {

        protected TalneRia.PointBuffer myPoints = new TalneRia.PointBuffer();

        #region "Constructer"
        public DesignLinesElement() : base() {
        }
        #endregion

        #region "Properties"

        //顶点集合
        public TalneRia.PointBuffer Points {
            get {
                return myPoints;
            }
        }

        public override Rectangle Bounds {
            get {
                return myPoints.Bounds;
            }
            set {
                // Only the location of value is used. For example, points whose bounds start at
                // (10,10) and are moved to (30,15) are all offset by (20,5), and the size stays
                // that of the points.
                Rectangle rect = myPoints.Bounds;
                int offsetX = value.Left - rect.Left;
                int offsetY = value.Top - rect.Top;
                myPoints.Offset(offsetX, offsetY);
            }
        }

        public override int Left {
            get {
                return myPoints.MinX;
            }
            set {
                // Setting Left to 25 when MinX is 10 offsets every point by 15 on X.
                myPoints.Offset(value - myPoints.MinX, 0);
            }
        }

        public override int Top {
            get {
                return myPoints.MinY;
            }
            set {
                myPoints.Offset(0, value - myPoints.MinY);
            }
        }

        public override int Width {
            get {
                return myPoints.Bounds.Width;
            }
            set {                
            }
        }

        public override int Height {
            get {
                return myPoints.Bounds.Height;
            }
            set {
            }
        }

        public override bool Transparent {
            get {
                return true;
            }
        }

        #endregion

        #region "Methods"

        protected virtual void DrawPoint(DesignPaintEventArgs e, int index, Point p) {
            if (DesignMode && IsCurrent) {
                DragRectangle.DrawDragRect(e.Graphics, GetDragRect(index), true);
            }
        }

        #region 点损伤测试

        /// <summary>
        /// Square handle centred on the vertex, in the parent's coordinates. Vertex (50,40) with
        /// DragRectSize 6 gives a handle at (47,37).
        /// </summary>
        private Rectangle GetDragRect(int index) {
            Rectangle dragRect = new Rectangle(0, 0, DragRectangle.DragRectSize, DragRectangle.DragRectSize);
            Point p = myPoints[index];
            dragRect.X = p.X - dragRect.Width / 2;
            dragRect.Y = p.Y - dragRect.Height / 2;
            return dragRect;
        }
        #endregion

        #region 重绘
        public override bool RefreshView(DesignPaintEventArgs e) {
            // With fewer than two points nothing is drawn and false is returned.
            if (myPoints.Count <=1)
                return false;
            Point[] points = myPoints.ToPointArray();
            int pRectCount = points.Length;
            using (Pen pen = CreatePen()) {
                //绘制线段
                e.Graphics.DrawLines(pen, points);
            }
            //绘制损伤点
            for (int i = 0; i < pRectCount; i++) {
                // Handles are drawn after the lines so they sit on top; DrawPoint draws them only
                // for the current element in design mode.
                DrawPoint(e, i, points[i]);
            }
            return true;
        }
        #endregion

        #region 相交测试
        public override bool IntersectsWith(Rectangle rect) {
            // Each consecutive pair of points forms a segment; with 0 or 1 points there are none
            // and the result is false.
            for (int i = 1; i < myPoints.Count; i++) {
                if (MathCommon.LineIntersectsWith(rect, 
                    myPoints[i - 1].X, myPoints[i - 1].Y, myPoints[i].X, myPoints[i].Y))
                    return true;
            }
            return false;
        }
        #endregion

        #region 关注点测试
        public override bool TestPoint(int x, int y) {
            //测试损伤点
            if (GetDragRect(0).Contains(x, y))
                return true;
            // The loop tests handles from index 1 onward, which is why handle 0 is checked before
            // it.
            for (int i = 1; i < myPoints.Count; i++) {
                if (GetDragRect(i).Contains(x, y))
                    return true;
                //测试线的相交
                double dist = MathCommon.DistanceToLine(myPoints[i - 1].X, myPoints[i - 1].Y, 
                    myPoints[i].X, myPoints[i].Y, x, y, true);
                // The tolerance is 3 plus half the line width, using integer division: width 4
                // accepts distances under 5 pixels, width 1 under 3. A negative distance never
                // counts as a hit.
                if (dist >= 0 && dist < 3 + intLineWidth / 2)
                    return true;
            }
            return false;
        }
        #endregion

        #region "Event Handlers"
        public override bool HandleMouseDown(DesignEventArgs e) {
            // While the document is in drag-move mode, the press is consumed without starting a
            // vertex or line drag.
            if (myOwnerDocument.MouseDragMove)
                return true;
            MouseCapturer mc = myOwnerDocument.CreateMouseCapturer();
            // The callback draws the rubber-band preview and reads mc.Tag to know what is being
            // dragged.
            mc.ReversibleDrawCallback+=new EventHandler(mc_ReversibleDrawCallback);
            mc.ClipRectangle = myParent.GetLimitedBoundForDrag();
            //测试损伤点
            for (int i = 0; i < myPoints.Count; i++) { 
                if(GetDragRect(i).Contains(e.ParentX,e.ParentY)) {
                    // Tag holds the grabbed vertex index; the -1 set further down means the whole
                    // line.
                    mc.Tag = i;
                    if (mc.CaptureMouseMove()) {
                        Invalidate();
                        Size moveSize = mc.MoveSize;
                        // The captured move is in view units and is converted back through the
                        // view scale before it is applied to the points; Invalidate runs before
                        // and after the move, and then the position and element change are
                        // announced.
                        moveSize = myOwnerDocument.ViewScale.UnTransform(moveSize);
                        myPoints.Offset(i, moveSize.Width, moveSize.Height);
                        Invalidate();
                        OnPositionChange();
                        myOwnerDocument.RaiseChangeElement(this);
                        return true;
                    }
                    // A failed capture stops the vertex search and falls through to the segment
                    // test.
                    break;
                }
            }
            //测试线的相交
            for (int i = 1; i < myPoints.Count; i++) {
                double dist = MathCommon.DistanceToLine(myPoints[i - 1].X, myPoints[i - 1].Y,
                    myPoints[i].X, myPoints[i].Y, e.ParentX, e.ParentY, true);
                if (dist >= 0 && dist < 3 + intLineWidth / 2) {
                    mc.Tag = -1;
                    if (mc.CaptureMouseMove()) {
                        Invalidate();
                        Size moveSize = mc.MoveSize;
                        moveSize = myOwnerDocument.ViewScale.UnTransform(moveSize);
                        myPoints.Offset(moveSize.Width, moveSize.Height);
                        Invalidate();
                        OnPositionChange();
                        myOwnerDocument.RaiseChangeElement(this);
                    }
                    return true;
                }
            }
            // The press is reported as handled even when nothing was hit.
            return true;
        }
        #endregion

        private void mc_ReversibleDrawCallback(object sender, EventArgs e) {
            Point leftTop = LocationInScreen;
            int leftDesign = Left;
            int topDesign = Top;
            MouseCapturer mc = (MouseCapturer)sender;
            int index = (int)mc.Tag;
            int parentLeft = myParent.AbsLeft;
            int parentTop = myParent.AbsTop;
            Point startPoint = Point.Empty;
            // During a vertex drag, a line is drawn from each existing neighbour to the pointer.
            // The first vertex therefore shows only the link to the next one, and the last only
            // the link from the previous one.
            if (index >= 0) {
                if(index > 0) {
                    // Adding the parent's absolute position to a parent-relative point, scaling it
                    // into the view and shifting it by the document's screen position gives the
                    // screen coordinates that DrawReversibleLine expects.
                    startPoint.X = parentLeft + myPoints[index - 1].X;
                    startPoint.Y = parentTop + myPoints[index - 1].Y;
                    startPoint = myOwnerDocument.ViewScale.Transform(startPoint);
                    startPoint.Offset(myOwnerDocument.LocationInScreen.X, myOwnerDocument.LocationInScreen.Y);
                    ControlPaint.DrawReversibleLine(startPoint, mc.CurrentPosition, Color.SkyBlue);
                }
                if(index < myPoints.Count - 1) {
                    startPoint.X = parentLeft + myPoints[index + 1].X;
                    startPoint.Y = parentTop + myPoints[index + 1].Y;
                    startPoint = myOwnerDocument.ViewScale.Transform(startPoint);
                    startPoint.Offset(myOwnerDocument.LocationInScreen.X, myOwnerDocument.LocationInScreen.Y);
                    ControlPaint.DrawReversibleLine(startPoint, mc.CurrentPosition, Color.SkyBlue);
                }
            } else {
                Point p2 = Point.Empty;
                for (int i = 1; i <= myPoints.Count; i++) {
                    p2 = startPoint;
                    startPoint.X = parentLeft + myPoints[i - 1].X;
                    startPoint.Y = parentTop + myPoints[i - 1].Y;
                    startPoint = myOwnerDocument.ViewScale.Transform(startPoint);
                    startPoint.Offset(myOwnerDocument.LocationInScreen.X, myOwnerDocument.LocationInScreen.Y);
                    // During a whole-line drag, every vertex is shifted by the pointer's travel
                    // since the press, and each segment is drawn from the previous converted
                    // point.
                    startPoint.Offset(mc.CurrentPosition.X - mc.StartPosition.X, mc.CurrentPosition.Y - mc.StartPosition.Y);
                    // Skipped for the first point, where p2 still holds Point.Empty.
                    if(i>=2)
                        ControlPaint.DrawReversibleLine(p2, startPoint, Color.SkyBlue);
                }
            }
        } 
        #endregion

    }
}
