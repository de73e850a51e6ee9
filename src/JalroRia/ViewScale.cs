/*
 * Holds an offset and separate X and Y zoom factors and uses them to map points, sizes, rectangles
 * and fonts between two coordinate spaces. Transform computes offset + value * zoom, UnTransform
 * computes value / zoom - offset, and sizes ignore the offset. CreateMatrix builds a GDI+ matrix
 * from the same four fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalroRia
{
  public class ViewScale
  {
    public float OffsetX{
      get{return fOffsetX;}
      set{fOffsetX=value;}
    }

    public float OffsetY{
      get{return fOffsetY;}
      set{fOffsetY=value;}
    }

    /// <summary>
    /// Casting truncates toward zero, so an offset of 2.9 reads back as 2.
    /// </summary>
    public Point OffsetPosition
    {
      get{return new Point((int)fOffsetX,(int)fOffsetY);}
      set
      {
        fOffsetX=value.X;
        fOffsetY=value.Y;
      }
    }  

    /// <summary>
    /// Values below 0.00001 are ignored, which keeps the divisions in UnTransform away from zero
    /// when the zoom is set through these setters.
    /// </summary>
    public float XZoom{
      get{return fXZoom;}
      set{if(value>=0.00001) fXZoom=value;}
    }

    public float YZoom{
      get{return fYZoom;}
      set{if(value>=0.00001) fYZoom=value;}
    }

    /// <summary>
    /// Multiplies both factors without the lower bound the setters apply.
    /// </summary>
    public void Zoom(float ZoomRate)
    {
      fXZoom*=ZoomRate;
      fYZoom*=ZoomRate;
    }

    public void ClearZoom()
    {
      fXZoom=1.0f;
      fYZoom=1.0f;
    }

    protected float fOffsetX=0;
    protected float fOffsetY=0;
    protected float fXZoom=1.0f;
    protected float fYZoom=1.0f;    

    /// <summary>
    /// Returns a new Font on each call, scaled by YZoom alone.
    /// </summary>
    public Font Transform(Font f)//only use YZoom
    {
      return new Font(f.FontFamily,f.Size*fYZoom,f.Style);
    }

    /// <summary>
    /// With offset (10,10) and zoom 2, the point (3,4) maps to (16,18).
    /// </summary>
    public Point Transform(int x,int y)
    {
      return new Point((int)(fOffsetX+x*fXZoom),(int)(fOffsetY+y*fYZoom));
    }

    public Point Transform(Point p)
    {
      return new Point((int)(fOffsetX+p.X*fXZoom),(int)(fOffsetY+p.Y*fYZoom));
    }

    public Size Transform(Size size)
    {
      return new Size((int)(size.Width*fXZoom),(int)(size.Height*fYZoom));
    }

    public Rectangle Transform(Rectangle rect)
    {
      return new Rectangle(Transform(rect.Location),Transform(rect.Size));
    }

    public Rectangle Transform(int left,int top,int width,int height)
    {
      return new Rectangle(Transform(left,top),Transform(new Size(width,height)));
    }

    /// <summary>
    /// Math.Floor rounds negative results down, so -2.5 becomes -3.
    /// </summary>
    public Point UnTransform(int x,int y)
    {
      return new Point((int)Math.Floor(x/fXZoom-fOffsetX),(int)Math.Floor(y/fYZoom-fOffsetY));
    }

    /// <summary>
    /// The int cast truncates toward zero, so -2.5 becomes -2.
    /// </summary>
    public Point UnTransform(Point p)
    {
      return new Point((int)(p.X/fXZoom-fOffsetX),(int)(p.Y/fYZoom-fOffsetY));
    }

    /// <summary>
    /// Rounds up, so a width of 5 at zoom 2 gives 3.
    /// </summary>
    public Size UnTransform(Size size)
    {
      return new Size((int)Math.Ceiling(size.Width/fXZoom),(int)Math.Ceiling(size.Height/fYZoom));
    }

    public Rectangle UnTransform(Rectangle rect)
    {
      return new Rectangle(UnTransform(rect.Location),UnTransform(rect.Size));
    }

    public Rectangle UnTransform(int left,int top,int width,int height)
    {
      return new Rectangle(UnTransform(left,top),UnTransform(new Size(width,height)));
    }

    /// <summary>
    /// Both steps are appended, so a point maps to ((x + OffsetX) * XZoom, (y + OffsetY) * YZoom).
    /// </summary>
    public Matrix CreateMatrix()
    {
      Matrix matrix=new Matrix();
      matrix.Translate(fOffsetX,fOffsetY,MatrixOrder.Append);
      matrix.Scale(fXZoom,fYZoom,MatrixOrder.Append);
      return matrix;
    }
  }

}
