/*
 * Lays out the children of a report container. Docked children are cut out of the client area in
 * item order. Undocked children below an anchor element that has changed height are then shifted
 * by that change. The container's width and height are fitted to the content according to two
 * modes. After that, width- and height-docked children are stretched, the base layout runs, and
 * docking is applied again before a repaint. Only the id, bounds and the two modes are saved and
 * loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenviVio;
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
namespace PellaZo.Report
{
	/// <summary>
	/// Panel layout
	/// </summary>
	internal class DesignReportDockLayout : DesignLayoutManager
	{
		public DesignReportDockLayout()
		{
		}

		#region	define


		/// <summary>
		/// Container mode
		/// </summary>
		protected ContainerSizeMode intWidthMode=ContainerSizeMode.None;

		/// <summary>
		/// Container mode
		/// </summary>
		protected ContainerSizeMode intHeightMode=ContainerSizeMode.None;

		#endregion

		#region	Method

		public override bool LoadProperties(TalvaRia.IPropertyPackage Loader)
		{
			this.strID=Loader.GetString("id");
			ReadBounds(Loader);
			this.intWidthMode=(ContainerSizeMode)Loader.GetEnum("widthmode",ContainerSizeMode.None);
			this.intHeightMode=(ContainerSizeMode)Loader.GetEnum("heightmode",ContainerSizeMode.None);
			return true;
		}


		
		public override bool SaveProperties(TalvaRia.IPropertyPackage Saver)
		{
			Saver.SetString("id",this.strID);
			WriteBounds(Saver);
			Saver.SetEnum("widthmode",intWidthMode,ContainerSizeMode.None);
			Saver.SetEnum("heightmode",intHeightMode,ContainerSizeMode.None);
			return true;
		}

		#endregion

		#region	property

		/// <summary>
		/// Container mode
		/// </summary>
		public ContainerSizeMode WidthMode
		{
			get{return intWidthMode;}
			set{intWidthMode=value;}
		}

		/// <summary>
		/// Container mode
		/// </summary>
		public ContainerSizeMode HeightMode
		{
			get{return intHeightMode;}
			set{intHeightMode=value;}
		}


		#endregion

		#region	property

		
		public override string TagName
		{
			get{return "reportdocklayout";}
		}

		#endregion


		#region		Layout management

		
		private void ExecuteDockStyle()
		{
			// The free area starts as the whole client rectangle, and each docked element takes a
			// slice of it in Items order, so earlier items get the outer edges.
			Rectangle posLayout=new Rectangle(0,0,myParent.ClientWidth,myParent.ClientHeight);
			foreach(DesignElement ele in myParent.Items)
			{
				// Elements hidden at runtime keep their bounds and use up none of the free area.
				if(ele.InvisibleAtRuntime)continue;	//not participate layout management
				
				//layout management

			
				Rectangle r=ele.Bounds;
				// An empty result means "leave unchanged". This happens for None and when the free
				// area has no room left on the needed axis.
				Rectangle setBounds=Rectangle.Empty;
				switch(ele.PrintDockStyle)
				{
					case PrintDockStyle.Left:
						if (posLayout.Height>0)
						{
							// Example: with the free area (0,0,300,200) and a 50-wide element, the
							// bounds become (0,0,50,200) and the free area becomes (50,0,250,200).
							setBounds=new Rectangle(posLayout.Left,posLayout.Top,r.Width,posLayout.Height);
							posLayout.X+=r.Width;
							posLayout.Width-=r.Width;
						}
						break;
					case PrintDockStyle.Top:
						if (posLayout.Width>0)
						{
							setBounds=new Rectangle(posLayout.Left,posLayout.Top,posLayout.Width,r.Height);
							posLayout.Y+=r.Height;
							posLayout.Height-=r.Height;
						}
						break;
					case PrintDockStyle.Right:
						if (posLayout.Height>0)
						{
							// If the element is wider than the space left, the free width is
							// raised to fit it. With free (50,0,30,200) and width 40, the bounds
							// are (50,0,40,200) and the free width drops to 0.
							if(posLayout.Width<r.Width)posLayout.Width=r.Width;
							setBounds=new Rectangle(posLayout.Right-r.Width,posLayout.Top,r.Width,posLayout.Height);
							posLayout.Width-=r.Width;
						}
						break;
					case PrintDockStyle.Bottom:
						if (posLayout.Width>0)
						{
							// Same as Right, but vertical: a too-tall element raises the free
							// height so it is placed at the free area's top, and the free height
							// then ends at 0.
							if(posLayout.Height<r.Height)posLayout.Height=r.Height;
							setBounds=new Rectangle(posLayout.Left,posLayout.Bottom-r.Height,posLayout.Width,r.Height);
							posLayout.Height-=r.Height;
						}
						break;
					case PrintDockStyle.Fill:
						if(!posLayout.IsEmpty)setBounds=posLayout;
						// Clearing the free area gives it zero width and height, so every later
						// docked element fails its size check and keeps its own bounds.
						posLayout=Rectangle.Empty;
						break;
					case PrintDockStyle.None:
						break;
				}
				if(!setBounds.IsEmpty && !setBounds.Equals(r))
				{
					// The element is invalidated both before and after the move so that both its
					// old and new areas repaint.
					myOwnerDocument.InvalidateElement(ele);
					ele.Bounds=setBounds;
					ele.RefreshSize();
					myOwnerDocument.InvalidateElement(ele);
				}
			}

		}
		
		
		/// <summary>
		/// Relocation container elements
		/// </summary>
		public override void Layout()
		{
			// Nothing is laid out without a parent or while the layout is disabled.
			if(myParent==null || (!bolEnable))return;
			
			ExecuteDockStyle();			
			
			//remap 
			foreach(DesignElement ele in myParent.Items)
			{
				if(ele.ArchoElement)
				{
					int top=ele.Bounds.Top;
					// The growth is the current height minus the design height. An anchor at top
					// 100 with height 80 and design height 50 pushes every undocked sibling whose
					// top is below 100 down by 30; a shrunken anchor gives a negative shift.
					int height=ele.Bounds.Height-ele.DesignHeight;
					
					//move elements which in front archo element
					foreach(DesignElement child in myParent.Items)
					{
						if((child != ele) && child.PrintDockStyle==PrintDockStyle.None)
						{
							if(child.Bounds.Top > top)
								child.InnerOffset(0,height);
						}
					}
				}
			}
			
			Rectangle r=myParent.GetContentBounds(false);
			
			//layout container width
			switch(intWidthMode)
			{
				case ContainerSizeMode.None:
					break;
				// AutoSize sets the client size exactly, so it can shrink; AutoExtern only grows.
				// With content right 400: a client width of 300 becomes 400 under both, while 500
				// becomes 400 under AutoSize and stays 500 under AutoExtern.
				case ContainerSizeMode.AutoSize:
					myParent.ClientWidth=r.Right;
					break;
				case ContainerSizeMode.AutoExtern:
					if (myParent.ClientWidth<r.Right)
					{
						myParent.ClientWidth=r.Right;
					}
					break;
			}
			
			//layout container height
			switch(intHeightMode)
			{
				case ContainerSizeMode.None:
					break;
				case ContainerSizeMode.AutoSize:
					myParent.ClientHeight=r.Bottom;
					break;
				case ContainerSizeMode.AutoExtern:
					if (myParent.ClientHeight<r.Bottom)
					{
						myParent.ClientHeight=r.Bottom;
					}
					break;
			}
			
			//width align
			foreach(DesignElement ele in myParent.Items)
			{
				// This runs after the container resize, so stretched elements match the final
				// client width or height.
				if(ele.PrintDockStyle==PrintDockStyle.Width)
				{
					ele.Bounds=new Rectangle(0,ele.Top,myParent.ClientWidth,ele.Height);
				}else if(ele.PrintDockStyle==PrintDockStyle.Height)
				{
					ele.Bounds=new Rectangle(ele.Left,0,ele.Width,myParent.ClientHeight);
				}
			}
			
			base.Layout();
			
			// The first docking pass used the client size from before the resize, so it runs again
			// to fit the docked elements to the new size.
			ExecuteDockStyle();
			//update display
			myParent.Invalidate();

		}

		#endregion



		/// <summary>
		/// should change ICON
		/// </summary>
		/// <param name="e"></param>
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			// The icon is picked at each draw, and the owner document must be a
			// DesignReportDocument or this cast throws.
			myIcon=myOwnerDocument.ImageList[((DesignReportDocument)myOwnerDocument).GetImageIndex(this)];	
			base.CustomDraw(e);
		}
	}
}
