using System;
using System.Windows.Forms;

namespace ZenviVio
{
	/// <summary>
	/// Mouse data passed down the element tree. X and Y are local to the element that receives
	/// the event, ParentX and ParentY are in its parent's client coordinates, ViewX and ViewY are
	/// document view coordinates.
	/// </summary>
	public class DesignEventArgs
	{
		internal int intWheelDelta = 0;
		internal int intClientX = 0;
		internal int intClientY = 0;
		internal int intViewX = 0;
		internal int intViewY = 0;
		internal int intX = 0;
		internal int intY = 0;
		internal int intParentX = 0;
		internal int intParentY = 0;
		internal DesignElement mySrcElement = null;

		/// <summary>
		/// The cursor the view shows after the event has been handled.
		/// </summary>
		public static Cursor myCursor = Cursors.Default;

		public int X
		{
			get{ return intX; }
		}

		public int Y
		{
			get{ return intY; }
		}

		public int ParentX
		{
			get{ return intParentX; }
		}

		public int ParentY
		{
			get{ return intParentY; }
		}

		public int ViewX
		{
			get{ return intViewX; }
		}

		public int ViewY
		{
			get{ return intViewY; }
		}

		/// <summary>
		/// The mouse buttons pressed now.
		/// </summary>
		public MouseButtons Button
		{
			get{ return Control.MouseButtons; }
		}

		public Cursor Cursor
		{
			get{ return myCursor; }
			set{ myCursor = value; }
		}

		public DesignEventArgs Clone()
		{
			return (DesignEventArgs)this.MemberwiseClone();
		}

		/// <summary>
		/// Makes e the receiver: X and Y become the parent point relative to e's top-left.
		/// </summary>
		public void SetSrcElement(DesignElement e)
		{
			mySrcElement = e;
			intX = intParentX - e.Left;
			intY = intParentY - e.Top;
		}
	}
}
