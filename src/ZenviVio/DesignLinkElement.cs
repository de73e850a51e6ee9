/*
 * A line whose two ends can attach to other elements, defaulting to red, 2 pixels wide, with arrow
 * size 5 at the second end and 0 at the first. When moved, it clears highlights on attached
 * elements, passes each end in document coordinates to SelectElement, then RefreshBounds snaps mP1
 * and mP2 to the attached elements' bounds plus their anchor offsets. XML stores attachments as
 * source indexes with anchors; FromXML only records them, and AfterLoad must run later to resolve
 * them into elements.
 */
using System;
using System.Drawing;
using TalneRia;
using TalvaRia;
using System.Xml;

namespace ZenviVio
{
	public partial class DesignLinkElement:DesignLineElement
	{ 
		public DesignLinkElement()
		{
			intArrow1Size=0;
			intArrow2Size=5;
			intColor=Color.Red;
			intLineWidth=2;
			myTextBorder=new ElementBorder();
		}
		public override bool LoadProperties(TalvaRia.IPropertyPackage Loader)
		{		
			if (Loader.HasModified("x1"))mP1.X=Loader.GetInteger("x1",0);
			if (Loader.HasModified("y1"))mP1.Y=Loader.GetInteger("y1",0);
			if (Loader.HasModified("x2"))mP2.X=Loader.GetInteger("x2",0);
			if (Loader.HasModified("y2"))mP2.Y=Loader.GetInteger("y2",0);
			if (Loader.HasModified("color"))intColor=Loader.GetColor("color",Color.Black);
			if (Loader.HasModified("linewidth"))intLineWidth=Loader.GetInteger("linewidth",1);
			if (Loader.HasModified("id"))strID=Loader.GetString("id");
			if (Loader.HasModified("text"))strText=Loader.GetString("text");
			if (Loader.HasModified("backcolor"))myTextBorder.BackColor=Loader.GetColor("backcolor",Color.White);
			if (Loader.HasModified("bordercolor"))myTextBorder.BorderColor=Loader.GetColor("bordercolor",Color.Black);
			// Coinciding ends would give a zero-length line, so the first end is moved by 100,100.
			if(mP1.Equals(mP2))mP1.Offset(100,100);
			// Only UI edits re-run the attachment and bounds logic.
			if (Loader.FromUI)OnPositionChange();
			return true;
		}
		public override bool SaveProperties(TalvaRia.IPropertyPackage Saver)
		{		
			Saver.SetInteger("x1",mP1.X,0);
			Saver.SetInteger("y1",mP1.Y,0);
			Saver.SetInteger("x2",mP2.X,0);
			Saver.SetInteger("y2",mP2.Y,0);
			Saver.SetColor("color",intColor,Color.Black);
			Saver.SetInteger("linewidth",intLineWidth,1);
			Saver.SetString("id",strID);
			Saver.SetString("text",strText);
			Saver.SetColor("backcolor",myTextBorder.BackColor,Color.White);
			Saver.SetColor("bordercolor",myTextBorder.BorderColor,Color.Black);
			return true;
		}
		public override int LayerGroup
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Source indexes read from XML, -1 when the attribute is absent; they are resolved in
		/// AfterLoad.
		/// </summary>
		protected int intSourceIndex1=-1;
		protected int intSourceIndex2=-1;
		
		protected DesignElement myElement1=null;		
		public DesignElement Element1
		{
			get
			{
				return myElement1;
			}
			set
			{
				myElement1=value;
			}
		}
		protected DesignElement myElement2=null;		
		public DesignElement Element2
		{
			get
			{
				return myElement2;
			}
			set
			{
				myElement2=value;
			}
		}

		/// <summary>
		/// Offset of each end from its attached element's top-left, passed through MoveInto with a
		/// 0..1000 square by RefreshBounds.
		/// </summary>
		protected Point myAnchor1=Point.Empty;
		protected Point myAnchor2=Point.Empty;
		
		/// <summary>
		/// Repaints both attached elements so they follow the link's selection state.
		/// </summary>
		public override void SelectStateChanged()
		{
			if(myElement1!=null)myElement1.Invalidate();		
			if(myElement2!=null)myElement2.Invalidate();
		}
		protected override void OnPositionChange()
		{
			// 连独元素被移动之前,脱离连接关系
			if (myElement1!=null && myElement1.HightLight){
				myElement1.HightLight=false;
				myElement1.Invalidate();
			}
			if (myElement2!=null && myElement2.HightLight){
				myElement2.HightLight=false;
				myElement2.Invalidate();
			}

			// 判断是否需要新建连接关系
			Point pPoint=mP1;
			// mP1 and mP2 are parent-relative, so the parent's absolute offset converts them
			// before matching.
			pPoint.Offset(myParent.AbsLeft,myParent.AbsTop);
			SelectElement(true,pPoint.X,pPoint.Y);

			pPoint=mP2;
			pPoint.Offset(myParent.AbsLeft,myParent.AbsTop);
			SelectElement(false,pPoint.X,pPoint.Y);

			RefreshBounds();
			SelectStateChanged();
		}
		/// <summary>
		/// Returns the first element at x,y other than this link and the document, or null.
		/// </summary>
		protected virtual DesignElement MatchElement(int x,int y)
		{
			DesignElementList pList=myOwnerDocument.GetElementsByPos(x,y,true);
			for(int i=0;i<pList.Count;i++)
				if(!Object.ReferenceEquals(pList[i],this) && !Object.ReferenceEquals(pList[i],myOwnerDocument))return pList[i];
			return null;
		}
		public void RefreshBounds()
		{
			// Unattached ends keep their coordinates. E.g. an element at absolute (300,200), a
			// parent at (100,50) and anchor (10,5) give mP1 = (210,155).
			if (myElement1!=null){
				myAnchor1=RectangleCommon.MoveInto(myAnchor1,new Rectangle(0,0,1000,1000));
				Rectangle rect=myElement1.AbsBounds;
				rect.Offset(-myParent.AbsLeft,-myParent.AbsTop);
				mP1.X=rect.X+myAnchor1.X;
				mP1.Y=rect.Y+myAnchor1.Y;
			}
			if (myElement2!=null){
				myAnchor2=RectangleCommon.MoveInto(myAnchor2,new Rectangle(0,0,1000,1000));
				Rectangle rect=myElement2.AbsBounds;
				rect.Offset(-myParent.AbsLeft,-myParent.AbsTop);
				mP2.X=rect.X+myAnchor2.X;
				mP2.Y=rect.Y+myAnchor2.Y;
			}
		}		
		public override bool FromXML(System.Xml.XmlElement RootElement)
		{
			base.FromXML(RootElement);
			
			// Anchors are read only alongside their source index.
			if (RootElement.HasAttribute("sourceindex1"))
			{
				intSourceIndex1=StringConvertHelper.ToInt32Value(RootElement.GetAttribute("sourceindex1"),-1);
				myAnchor1.X=StringConvertHelper.ToInt32Value(RootElement.GetAttribute("ax1"),0);
				myAnchor1.Y=StringConvertHelper.ToInt32Value(RootElement.GetAttribute("ay1"),0);
			}
			if (RootElement.HasAttribute("sourceindex2"))
			{
				intSourceIndex2=StringConvertHelper.ToInt32Value(RootElement.GetAttribute("sourceindex2"),-1);
				myAnchor2.X=StringConvertHelper.ToInt32Value(RootElement.GetAttribute("ax2"),0);
				myAnchor2.Y=StringConvertHelper.ToInt32Value(RootElement.GetAttribute("ay2"),0);
			}
			return true;
		}
		public override void AfterLoad()
		{
			// Runs after the whole document is read so that each source index can be resolved,
			// then snaps the ends.
			myElement1=myOwnerDocument.GetElementBySourceIndex(intSourceIndex1);
			myElement2=myOwnerDocument.GetElementBySourceIndex(intSourceIndex2);
			RefreshBounds();
		}
		public override bool ToXML(System.Xml.XmlElement RootElement)
		{
			base.ToXML(RootElement);
			
			// Unattached ends write nothing, which FromXML reads back as -1.
			if (myElement1!=null)
			{
				RootElement.SetAttribute("sourceindex1",myElement1.SourceIndex.ToString());				
				RootElement.SetAttribute("ax1",myAnchor1.X.ToString());
				RootElement.SetAttribute("ay1",myAnchor1.Y.ToString());
			}
			if (myElement2!=null)
			{
				RootElement.SetAttribute("sourceindex2",myElement2.SourceIndex.ToString());
				RootElement.SetAttribute("ax2",myAnchor2.X.ToString());
				RootElement.SetAttribute("ay2",myAnchor2.Y.ToString());
			}
			return true;
		}
	}
}
