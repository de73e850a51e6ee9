/*
 * Hosts a design document in a scrollable control. Paint calls go through the document's view
 * scale and the scroll offset, and mouse and click input is passed on to the document's handlers.
 * Setting Document points the document's virtual control back at this control and unlinks any
 * document set before. Each mouse handler converts the client point to view coordinates and
 * updates the document's screen position. It then calls the matching document handler and applies
 * the cursor that handler leaves in DesignEventArgs.myCursor. An optional scale viewer is told
 * about resizes and scroll moves.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TalvaRia;

namespace PellaZo
{
    /// <summary>
    /// 文档设计编辑控件
    /// </summary>
    public class DesignEditControl : JalroRia.BorderUserControl
    {
        /// <summary>
        /// Optional; resize and scroll only notify the viewer when one is set.
        /// </summary>
        protected DocumentScaleViewer myScaleViewer = null;
        protected ZenviVio.DesignDocument myDocument = null;

        public DesignEditControl()
        {
        }//

        /// <summary>
        /// 绑定的放缩条，设计环境需要
        /// </summary>
        public DocumentScaleViewer ScaleViewer
        {
            get { return this.myScaleViewer; }
            set { this.myScaleViewer = value; }
        }//ScaleViewer

        /// <summary>
        /// 绑定的Document
        /// </summary>
        public ZenviVio.DesignDocument Document
        {
            get { return this.myDocument; }
            set
            {
                // Assigning the same document again does nothing, so the binding is not cleared
                // and then set again.
                if (this.myDocument != value)
                {
                    // The old document is unbound first so it no longer refers to this control
                    // after the switch.
                    if (this.myDocument != null) this.myDocument.VirtualControl.BindControl = null;
                    this.myDocument = value;
                    if (this.myDocument != null)
                    {
                        this.myDocument.VirtualControl.BindControl = this;
                    }
                }
            }
        }//Document

        /// <summary>
        /// 是否已经修改
        /// </summary>
        public bool Modified
        {
            // With no document the control reads as unmodified, and setting Modified is ignored.
            get { return this.myDocument != null && this.myDocument.Modified; }
            set { if (this.myDocument != null) this.myDocument.Modified = value; }
        }
        /// <summary>
        /// 打开一个报表
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
       public virtual bool OpenFile(string strFileName)
       {
            // With no document nothing is loaded and false is returned. Otherwise the load result
            // is returned after a repaint, which runs even when the load fails.
            if (this.myDocument != null)
            {
                bool bolResult = this.myDocument.FromXMLFile(strFileName);
                this.Refresh();
                return bolResult;
            }
            return false;
       }//OpenFile

        /// <summary>
        /// 保存一个报表
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public virtual bool SaveFile(string strFileName)
        {
            // Returns false when no document is bound; otherwise it returns the document's own
            // save result.
            if (this.myDocument != null) return this.myDocument.ToXMLFile(strFileName);
            return false;
        }//SaveFile

        protected override void OnResize(EventArgs e)
        {
 	        base.OnResize(e);
            // Runs after the base resize so the viewer sees the new client size.
            if (this.myScaleViewer != null) this.myScaleViewer.RefreshView();
        }

        protected override void OnScroll()
        {
            if (this.myScaleViewer != null)
            {
                // AutoScrollPosition is negative once scrolled, so it is negated for the viewer:
                // scrolling 120 pixels down gives Y = -120 here and ScrollPosition.Y = 120.
                Point AutoScrollPosition = this.AutoScrollPosition;
                this.myScaleViewer.ScrollPosition = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            }//if
            // The viewer is updated before the base scroll handling runs.
            base.OnScroll();
        }//OnScroll

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);
            if (this.myDocument != null)
            {
                e.Graphics.Flush(FlushIntention.Flush); //强制刷新图形系统
                // Translate prepends to the scale matrix, so the scroll offset is given in
                // document units by dividing it by the zoom. The scaling then turns it back into
                // the pixel offset.
                Matrix CurrentMatrix = this.myDocument.ViewScale.CreateMatrix();
                CurrentMatrix.Translate(this.AutoScrollPosition.X / this.myDocument.ViewScale.XZoom,
                    this.AutoScrollPosition.Y / this.myDocument.ViewScale.YZoom);
                // The transform is only replaced when it differs from the one already set.
                if (e.Graphics.Transform == null || !e.Graphics.Transform.Equals(CurrentMatrix))
                    e.Graphics.Transform = CurrentMatrix;
                // The damaged area arrives in client pixels. It is shifted by the scroll offset
                // and then untransformed into document units, so the document can test its
                // elements against it.
                Rectangle ClipRectangle = e.ClipRectangle;
                ClipRectangle.Offset(-this.AutoScrollPosition.X, -this.AutoScrollPosition.Y);
                ClipRectangle = this.myDocument.ViewScale.UnTransform(ClipRectangle);
                // The clip is widened by 2 on the right and bottom so edge elements are not cut
                // off by rounding during the conversion.
                ClipRectangle.Width += 2;
                ClipRectangle.Height += 2;
                ZenviVio.DesignPaintEventArgs theArgs = new ZenviVio.DesignPaintEventArgs(e.Graphics, ClipRectangle);
                theArgs.ViewBounds = this.myDocument.AbsBounds;
                // Only the X zoom is passed as the scale rate; the Y zoom affects only the matrix.
                theArgs.ScaleRate = this.myDocument.ViewScale.XZoom;
                this.myDocument.RefreshView(theArgs); 
            }
        }//OnPaint

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.myDocument != null)
            {
                // The event args are built from the raw client event before the point is
                // converted.
                ZenviVio.DesignEventArgs theArgs = this.myDocument.CreateMouseEventArgs(e);
                Point thePoint = new Point(e.X, e.Y);
                thePoint = this.ClientPointToView(thePoint);
                // The screen position is updated before the handler runs so the handler works from
                // the current position.
                this.myDocument.UpdatePosInScreen(thePoint);
                // Any label edit in progress is ended before the press is handled.
                this.myDocument.OnEndLabelEdit();
                this.myDocument.HandleMouseDown(theArgs);
                // The cursor is taken from a static field that the document's handler may have
                // changed.
                this.Cursor = ZenviVio.DesignEventArgs.myCursor;
            }
        }//

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove (e);
            if (this.myDocument != null)
            {
                ZenviVio.DesignEventArgs theArgs = this.myDocument.CreateMouseEventArgs(e);
                Point thePoint = new Point(e.X, e.Y);
                thePoint = this.ClientPointToView(thePoint);
                this.myDocument.UpdatePosInScreen(thePoint);
                this.myDocument.HandleMouseMove(theArgs);
                this.Cursor = ZenviVio.DesignEventArgs.myCursor;
            }
        }//

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);
            if (this.myDocument != null)
            {
                ZenviVio.DesignEventArgs theArgs = this.myDocument.CreateMouseEventArgs(e);
                Point thePoint = new Point(e.X, e.Y);
                thePoint = this.ClientPointToView(thePoint);
                this.myDocument.UpdatePosInScreen(thePoint);
                this.myDocument.HandleMouseUp(theArgs);
                this.Cursor = ZenviVio.DesignEventArgs.myCursor;
             }

        }//

        protected override void OnClick(EventArgs e)
        {
            base.OnClick (e);
            if (this.myDocument != null)
            {
                // A click carries no mouse data, so null is passed to build the args.
                ZenviVio.DesignEventArgs theArgs = this.myDocument.CreateMouseEventArgs(null);
                this.myDocument.HandleClick(theArgs);
                // After the click is handled the view is updated, then the document's bounds are
                // adjusted with FixBounds(false).
                this.myDocument.UpdateView();
                this.myDocument.FixBounds(false);
            }
        }//OnClick

        protected override void OnDoubleClick(EventArgs e)
        {
            // The double-click args carry no position, so the current mouse position is read from
            // the control and converted to view coordinates.
            Point thePoint = this.ClientMousePosition;
            thePoint = this.ClientPointToView(thePoint);
            if (this.myDocument != null) this.myDocument.OnDoubleClick(thePoint.X, thePoint.Y);
        }//OnDoubleClick
    }//clasds DesignEditControl
}//namespace XDesigner
