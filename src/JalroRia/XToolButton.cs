/*
 * Holds the state of one toolbar button and tracks what needs redrawing: setters compare against
 * the stored value and, on a change, raise bolModified, plus bolResized when the layout can shift.
 * Resized forces Modified to true, so a layout change always also counts as a change of
 * appearance. A button refers to its owning toolbar and collection; Invalidate hands its bounds to
 * the toolbar, and pushing in a grouped push button releases the other pushed buttons of that
 * group.
 */
using System.Web;
using System.Drawing;
using System.Security.Cryptography;
using TalneRia;

namespace JalroRia
{
	/// <summary>
	/// ToolButton 的摘要说明。
	/// </summary>
	public class XToolButton
	{
		/// <summary>
		/// Both owner references are set from outside; Invalidate needs the toolbar to be non-null,
		/// while BarIndex and Pushed tolerate a null collection.
		/// </summary>
		protected XToolbar		myOwnerToolbar  = null;
		protected XToolButtonCollection myOwnerButtons = null;

		protected bool			bolModified  = false;
		protected bool			bolResized   = false;
		protected Rectangle		myBounds; 
		protected XToolButtonStyle		intStyle     = XToolButtonStyle.Button;
		protected int			intImageIndex   = -1;
		protected string		strText      = null;
		protected bool			bolShowText      = false;
		protected bool			bolEnable    = true;
		protected bool			bolVisible   = true;
		protected int			intViewWidth = 0;
		protected string		strToolTip   = null;

		protected string		strCommand = null;
		protected int			intCommandID = 0;
		protected string		strGroup = null;

		protected object		objTag = null;
		protected bool			bolPushed    = false;

		public void Invalidate()
		{
			// With no owner toolbar set, this call throws a NullReferenceException.
			myOwnerToolbar.AddInvalidateRect(myBounds);
		}

		public int BarIndex
		{
			// A button outside any collection reports bar 0.
			get{ return myOwnerButtons == null ? 0 : myOwnerButtons.BarIndex;}
		}

		public XToolbar OwnerToolbar
		{
			get{ return myOwnerToolbar;}
			set{ myOwnerToolbar = value;}
		}

		public XToolButtonCollection OwnerButtons
		{
			get {return myOwnerButtons;}
			set{myOwnerButtons = value;}
		}

		internal bool  Modified
		{
			get{return bolModified;}
			set{bolModified = value;}
		}
		internal bool  Resized
		{
			get{return bolResized;}
			set
			{
				bolResized = value;
				// Setting false clears only the resize flag and leaves the modified flag as it is.
				if( value)
					bolModified = true;//所有位置变化，均当作Modify
			}
		}

		public Rectangle  Bounds
		{
			get{return myBounds;}
			set{myBounds = value;}
		}

		public int Width
		{
			get{return myBounds.Width;}
			// Rectangle is a struct, so this edits the stored field in place; changing Width this
			// way raises no flag.
			set{myBounds.Width = value;}
		}

		public XToolButtonStyle Style
		{
			get{ return intStyle;}
			set
			{
				// Assigning the same style raises no flag.
				if(intStyle != value)
				{
					intStyle = value;
					Resized = true;
				}
			}
		}

		/// <summary>
		/// 标准流行按钮
		/// </summary>
		public bool IsButton
		{
			get{ return intStyle == XToolButtonStyle.Button;}
			// Assigns the field directly, so unlike Style it raises no flag, and false leaves the
			// style unchanged; the three setters below behave the same way.
			set{
				if( value)
					intStyle = XToolButtonStyle.Button;
			}
		}

		/// <summary>
		/// 分割线
		/// </summary>
		public bool IsSpliter
		{
			get{ return intStyle == XToolButtonStyle.Spliter;}
			set{
				if( value)
					intStyle = XToolButtonStyle.Spliter;
			}
		}

		/// <summary>
		/// 开关按钮
		/// </summary>
		public bool IsPushButton
		{
			get{ return intStyle == XToolButtonStyle.PushButton;}
			set{
				if( value)
					intStyle = XToolButtonStyle.PushButton;
			}
		}

		/// <summary>
		/// 自定义绘制
		/// </summary>
		public bool IsCustomDraw
		{
			get{ return intStyle == XToolButtonStyle.CustomDraw;}
			set{
				if( value)
					intStyle = XToolButtonStyle.CustomDraw;
			}
		}

		public string Text
		{
			get{ return strText;}
			set
			{
				if( strText != value)
				{
					// A new text can change the button's width, so both flags are set.
					bolResized = true;
					bolModified = true;
					strText = value;
				}
			}
		}

		public int  ImageIndex
		{
			get{ return intImageIndex;}
			set
			{
				if( intImageIndex != value)
				{
					// A new image changes only appearance, so only the modified flag is raised.
					bolModified = true;
					intImageIndex = value;
				}
			}
		}

		public bool  ShowText
		{
			get{ return bolShowText;}
			set
			{
				if( bolShowText != value)
				{
					bolShowText = value;
					Resized = true;
				}
			}
		}

		public bool   Enable
		{
			get{ return bolEnable;}
			set
			{
				if( bolEnable != value)
				{
					bolEnable = value;
					bolModified = true;
				}
			}
		}
		public bool   Visible
		{
			get{ return bolVisible;}
			set
			{
				if( bolVisible != value)
				{
					bolVisible = value;
					Resized = true;
				}
			}
		}

		/// <summary>
		/// 不可见的按钮可有两种，一种带宽度，ViewWidth > 0，一种不带宽度
		/// </summary>
		public int  ViewWidth
		{
			get{ return intViewWidth;}
			set
			{ 
				if( intViewWidth != value)
				{
					intViewWidth = value;
					Resized = true;
				}
			}
		}

		/// <summary>
		/// ToolTip, Command, CommandID, Group and Tag are stored without change tracking.
		/// </summary>
		public string ToolTip
		{
			get{ return strToolTip;}
			set{ strToolTip = value;}
		}

		public string Command
		{
			get{return strCommand;}
			set{strCommand = value;}
		}

		public int CommandID
		{
			get{return intCommandID;}
			set{intCommandID = value;}
		}

		public string Group
		{
			get{return strGroup;}
			set{strGroup = value;}
		}

		public object  Tag
		{
			get{return objTag;}
			set{objTag = value;}
		}

		public bool  Pushed
		{
			get{return bolPushed;}
			set
			{ 
				if( bolPushed != value)
				{
					bolPushed = value;
					bolModified = true;//不用Modified，避免再次触发Paint，由toolbar的MouseDown Paint
					// Other buttons are released only when this push button is being pushed in,
					// has a non-empty group and belongs to a collection. Releasing a button never
					// touches its group. A group may span the toolbar's bars.
					if( IsPushButton && bolPushed && StringFormatHelper.HasContent(strGroup) && myOwnerButtons != null)
					{
						// Scans all buttons of the owner toolbar when one is set, otherwise only
						// this collection. For example, pushing B in group "align" releases a
						// visible, pushed A in the same group.
						foreach (XToolButton aButton in (myOwnerToolbar != null ? myOwnerToolbar.AllButtons : myOwnerButtons))
						{
							if( aButton.IsPushButton && aButton.Visible && aButton.Group == strGroup && aButton.Pushed && aButton != this)
							{
								// SetPushed writes the field without rerunning this setter, so
								// releasing A starts no further group scan; A is then marked
								// modified here.
								aButton.SetPushed( false);
								aButton.Modified = true;
							}
						}
					}
				}
			}
		}

		private void SetPushed(bool vValue)
		{
			// Bypasses the Pushed setter's change check, flag update and group release.
			bolPushed = vValue;
		}
	}
}
