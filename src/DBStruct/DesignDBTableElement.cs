/*
 * Models a database table drawn as a captioned box of field rows, and a group box holding such
 * tables. Labels follow the owning DesignDBDocument's ShowObjectName and ShowObjectDesc flags, and
 * in-place edits change the name or the description according to its LabelEditMode.
 * RefreshPreferredWidth computes a table's pixel width and rebuilds each field's Text; Resize then
 * stacks the rows at that width, so loads call them in that order. Unite merges another table's
 * fields, tagging them "new" or "delete".
 */
using System;
using System.Drawing;
using System.Collections;
using ZenviVio;
using TalneRia;
using TalvaRia;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DBStruct
{
	/// <summary>
	/// 数据表
	/// </summary>
	public class DesignDBTableElement:DesignCaptionContainer
	{
		public DesignDBTableElement()
		{
			intCaptionColor=DefaultCaptionColor;
			intCaptionBackColor=DefaultCaptionBackColor;			
			myBorder.BackColor=DefaultBackColor;
			bolMultiSelect=false;
		}
		public DesignElementList Fields
		{
			get
			{
				return myItems;
			}
		}
		/// <summary>
		/// Numbers the new table by the parent's count of tables: a count of 2 gives ID "table2".
		/// </summary>
		public override bool InitDesignProperty()
		{
			int ec=myParent.GetElementsCount(this.GetType());
			strID="table"+ec;
			Desc="数据表"+ec;
			return true;
		}
		/// <summary>
		/// Both flags show "ID description", ShowObjectDesc alone shows the description, and
		/// otherwise the ID; a null result becomes an empty string.
		/// </summary>
		public override string LabelText
		{
			get
			{
				string retVal=null;
				DesignDBDocument pDoc=(DesignDBDocument)myOwnerDocument;
				if (pDoc.ShowObjectDesc)
					if (pDoc.ShowObjectName)
						retVal=strID+" "+strDesc;
					else
						retVal=strDesc;
				else
					retVal=strID;
				if (retVal==null)retVal="";
				return retVal;
			}
		}
		/// <summary>
		/// The label may have grown, so the width is recalculated once the base has stored the new
		/// value.
		/// </summary>
		public override void EndLabelEdit(LabelEditArgs e)
		{
			base.EndLabelEdit (e);
			RefreshPreferredWidth();
		}
		protected override string EditLabelValue
		{
			get
			{
				if (((DesignDBDocument)myOwnerDocument).LabelEditMode==LabelEditMode.ObjectName)
					return TName;
				else
					return Desc;
			}
			set
			{
				if (((DesignDBDocument)myOwnerDocument).LabelEditMode==LabelEditMode.ObjectName)
					TName=value;
				else
					Desc=value;
			}
		}

		/// <summary>
		/// Tag overrides the stored colour: "new" is blue and "delete" red; the setter ignores its
		/// value.
		/// </summary>
		public override Color CaptionColor
		{
			get
			{
				// 标题根据不同状态采用不同文字颜色
				if ("new".Equals(Tag))
					return Color.Blue;
				else if("delete".Equals(Tag))
					return Color.Red;
				else
					return intCaptionColor;
			}
			set
			{
			}
		}
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			// Below a 0.3 scale the table's own drawing is skipped, caption included.
			if (myOwnerDocument.RuntimeScaleRate<0.3)
				return;
			strText=ID;
			int imgIndex=myOwnerDocument.GetImageIndex(this);
			if (imgIndex>=0)
				Icon=myOwnerDocument.ImageList[imgIndex];
			base.CustomDraw (e);
		}
		public object Tag=null;
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			if (Loader.HasModified("left"))myBounds.X=Loader.GetInteger("left",0);
			if (Loader.HasModified("top"))myBounds.Y=Loader.GetInteger("top",0);
			// Size is not loaded; it is rebuilt from the fields by RefreshPreferredWidth and
			// Resize.
			myBounds.Width=1;
			myBounds.Height=1;
			if (Loader.HasModified("tname"))TName=Loader.GetString("tname");
			if (Loader.HasModified("desc"))Desc=Loader.GetString("desc");
			if (Loader.HasModified("remark"))Remark=Loader.GetString("remark");
			if (Loader.HasModified("keyfield"))KeyField=Loader.GetString("keyfield");
			intCaptionColor=Loader.GetColor("captioncolor",DefaultCaptionColor);
			intCaptionBackColor=Loader.GetColor("captionbackcolor",DefaultCaptionBackColor);
			myBorder.BackColor=Loader.GetColor("backcolor",DefaultBackColor);
			if (Loader.FromUI)
			{
				// Zeroing the cached width forces a change, because the computed width is at least
				// 16, so every row's Text is rebuilt.
				intPreferredWidth=0;
				RefreshPreferredWidth();
				Resize();
				myOwnerDocument.RaiseChangeElement(this);
			}
			return true;
		}
		public override bool SaveProperties(IPropertyPackage Saver)
		{	
			Saver.SetInteger("left",Left,0);
			Saver.SetInteger("top",Top,0);
			Saver.SetString("remark",Remark);
			Saver.SetString("desc",Desc);
			Saver.SetString("tname",TName);
			Saver.SetString("keyfield",KeyField);
			Saver.SetColor("captioncolor",intCaptionColor,DefaultCaptionColor);
			Saver.SetColor("captionbackcolor",intCaptionBackColor,DefaultCaptionBackColor);
			Saver.SetColor("backcolor",myBorder.BackColor,DefaultBackColor);
			return true;
		}
		public static Color DefaultCaptionColor=SystemColors.WindowText;
		public static Color DefaultCaptionBackColor=SystemColors.Window;
		public static Color DefaultBackColor=Color.FromArgb(255,169, 210, 254);
		public override string TagName
		{
			get
			{
				return "table";
			}
		}
		public override bool FromXML(System.Xml.XmlElement RootElement)
		{
			DesignDBDocument pDbDoc=(DesignDBDocument)myOwnerDocument;
			base.FromXML (RootElement);
			// Only PowerDesigner-style or ERWin4 documents take their bounds from the "rect"
			// attribute.
			if (pDbDoc.PDMStyle || pDbDoc.ERWin4)
			{
				if (RootElement.HasAttribute("rect"))
					myBounds=StringConvertHelper.AnalyseRectString(RootElement.GetAttribute("rect"));
				if (RootElement.HasAttribute("rectzoom"))
				{
					// Zoom falls back to 1; X 300 at rectzoom 0.5 becomes 150, with fractions
					// truncated.
					double zm=StringConvertHelper.ToDoubleValue(RootElement.GetAttribute("rectzoom"),1);
					myBounds.X=(int)(myBounds.X*zm);
					myBounds.Y=(int)(myBounds.Y*zm);
					myBounds.Width=(int)(myBounds.Width*zm);
					myBounds.Height=(int)(myBounds.Height*zm);
				}
				// Powerdesigner产生的VML文件,需要反转一下 Y轴坐标系
				if (pDbDoc.PDMStyle)
					myBounds.Y=-myBounds.Y;
			}
			// Width is recomputed from the loaded fields before Resize, which replaces the loaded
			// width when the table has fields.
			FixDocument();
			RefreshPreferredWidth();
			Resize();
			return true;
		}
		public void FixDocument()
		{
		}
		#region 属性定义
		string strDesc=null;
		string strRemark=null;
		string strKeyField=null;
		/// <summary>
		/// 判断当前实体是否锁定的属性
		/// </summary>
		public override bool Lock
		{
			get{
				return true;
			}
			set
			{
			}
		}
		#endregion

		public override void Resize()
		{
			// Every field row is 20 pixels high and as wide as the table, so three fields give a
			// client height of 60.
			int hTuple=20;
			// 允许用户扩大数据表的宽度
			if (myItems.Count==0)
			{
				if (myBounds.Width<intPreferredWidth)
					myBounds.Width=intPreferredWidth;
			}
			else
				myBounds.Width=intPreferredWidth;
			if (myBounds.Width<100)myBounds.Width=100;
			int top=0;
			foreach(DesignDBFieldElement item in myItems)
			{
				item.Left=0;
				item.Top=top;
				item.Width=myBounds.Width;
				item.Height=hTuple;
				top+=hTuple;
			}
			// Only the height follows the rows, so an empty table gets a zero-height client area
			// under the caption.
			SetClientSize(ClientWidth,myItems.Count*hTuple);
		}

		/// <summary>
		/// Pixel width last computed by RefreshPreferredWidth; it is 0 until then, and
		/// LoadProperties resets it to 0 to force a rebuild.
		/// </summary>
		protected int intPreferredWidth=0;
		public int PreferredWidth
		{
			get
			{
				return intPreferredWidth;
			}
			set
			{
				intPreferredWidth=value;
			}
		}

		// 无参数是按总长法计算和设置 preferredWidth(字符数) 字段数 
		public bool RefreshPreferredWidth()
		{
			return RefreshPreferredWidth(null);
		}
		// 带参数的，它为单字段时，完成按数据表排列 preferredWidth,单个字段字符串
		public bool RefreshPreferredWidth(DesignDBFieldElement sender)
		{
			// Index i in these lists matches myItems[i]; FixStringByteLength returns each column's
			// width. The method returns true when the width changed and every row was rebuilt.
			ArrayList names=new ArrayList();
			ArrayList descs=new ArrayList();
			ArrayList types=new ArrayList();
			foreach(DesignDBFieldElement field in myItems)
			{
				names.Add(field.FName);
				descs.Add(field.Desc);
				// A blank width shows the type alone, otherwise type(width), e.g. "varchar(20)".
				if (StringFormatHelper.IsBlankString(field.FWidth))
					types.Add(field.FType);
				else
					types.Add(field.FType+"("+field.FWidth+")");
			}
			int nameMaxLenth=StringFormatHelper.FixStringByteLength(names,2,' ');
			int descMaxLenth=StringFormatHelper.FixStringByteLength(descs,2,' ');
			int typeMaxLenth=StringFormatHelper.FixStringByteLength(types,0,' ');
			// E.g. type 11, name 8 and description 10 with both flags on: 11+8+2+10+2 = 33 bytes.
			int preferWidth=typeMaxLenth;
			if (((DesignDBDocument)myOwnerDocument).ShowObjectName)
				preferWidth+=nameMaxLenth+2;
			if (((DesignDBDocument)myOwnerDocument).ShowObjectDesc)
				preferWidth+=descMaxLenth+2;
			// The caption is counted in GB2312 bytes, two per Chinese character, and sets the
			// width if it is wider.
			int captionWidth=System.Text.Encoding.GetEncoding("GB2312").GetByteCount(Text);
			if (captionWidth>preferWidth)preferWidth=captionWidth;

			// Bytes to pixels: 33 gives (int)(33*7.2+16) = 253.
			preferWidth=(int)(preferWidth*7.2+16);
		
			if (intPreferredWidth!=preferWidth)
			{
				// Rows read description, name, type, and each part appears only when its flag is
				// on.
				for(int i=0;i<myItems.Count;i++)
				{
					DesignDBFieldElement field=(DesignDBFieldElement)myItems[i];
					string newStr=(string)types[i];
					if (((DesignDBDocument)myOwnerDocument).ShowObjectName)
						newStr=(string)names[i]+" "+newStr;
					if (((DesignDBDocument)myOwnerDocument).ShowObjectDesc)
						newStr=(string)descs[i]+" "+newStr;
					field.Text=newStr;
				}
				intPreferredWidth=preferWidth;
				return true;
			}
			else
			{
				// Width unchanged: only the sender row is rebuilt. The sender must belong to this
				// table, because its index selects its name and description.
				if (sender!=null)
				{
					int i=myItems.IndexOf(sender);
					string newStr=sender.FType+"("+sender.FWidth+")";
					if (((DesignDBDocument)myOwnerDocument).ShowObjectName)
						newStr=(string)names[i]+" "+newStr;
					if (((DesignDBDocument)myOwnerDocument).ShowObjectDesc)
						newStr=(string)descs[i]+" "+newStr;
					sender.Text=newStr;
				}
				return false;
			}
		}
		public string[] GetFieldNames()
		{
			string[] retVal=new string[myItems.Count];
			for(int i=0;i<myItems.Count;i++)
				retVal[i]=((DesignDBFieldElement)myItems[i]).FName;
			return retVal;
		}
		public DesignDBFieldElement GetField(string FieldName)
		{
			// A qualified name like "orders.id" loses everything up to the first dot; the rest is
			// trimmed and matched case-insensitively, and null is returned when nothing matches.
			int pos=FieldName.IndexOf('.');
			if (pos>=0)
				FieldName=FieldName.Substring(pos+1);
			FieldName=FieldName.Trim();
			foreach(DesignDBFieldElement item in myItems)
			{
				if (String.Compare(item.FName,FieldName,true)==0)
					return item;
			}
			return null;
		}

		// 表名称,ID（可以理解为物理名称）
		public string TName
		{
			// TName shares strID, so renaming the table changes its ID too.
			get{return strID;}
			set{strID=value;}
		}

		// 表的描述,可以理解为逻辑名称
		public string Desc
		{
			get{return strDesc;}
			set{strDesc=value;}
		}
		public string Remark
		{
			get{return strRemark;}
			set{strRemark=value;}
		}
		public string KeyField
		{
			get{return strKeyField;}
			set{strKeyField=value;}
		}

		public int Unite(DesignDBTableElement vTable)
		{
			// Every existing field is tagged "delete"; each incoming field is then added and
			// tagged "new" when no name matches, or merged into the match, which clears its tag.
			// Desc is taken over only when non-empty, and the result is always 1.
			if (StringFormatHelper.HasContent(vTable.Desc))
				Desc=vTable.Desc;
			foreach(DesignDBFieldElement item in this.Items)
				item.Tag="delete";
			foreach(DesignDBFieldElement vField in vTable.Items)
			{
				DesignDBFieldElement thisField=(DesignDBFieldElement)myItems[vField.FName];
				if (thisField==null)
				{
					// 复合中没有,新添加的
					Add(vField);
					vField.Tag="new";
				}
				else
				{
					// 存在的记录合并入当前的合集
					thisField.Unite(vField);
					thisField.Tag=null;
				} 
			}
			return 1;
		}

		/// <summary>
		/// 一般情况下,Text与LabelText是一致的
		/// </summary>
		public override string Text
		{
			get
			{
				return LabelText;
			}
			set
			{
			}
		}
	}

	public class DesignTableGroupElement:DesignCaptionContainer
	{
		// 根据表名称获取数据表
		public DesignDBTableElement GetTable(string TableName)
		{
			foreach(DesignDBTableElement item in myItems)
			{
				if (String.Compare(item.TName,TableName,true)==0)
					return item;
			}
			return null;
		}
		//初始化属性设置
		public override bool InitDesignProperty()
		{
			int cc=myParent.GetElementsCount(this.GetType());
			strID="tablegroup"+cc;
			strText="数据表组"+cc;
			return true;
		}

		/// <summary>
		/// 显示为数据表的ID(或者附加上数据表文本)
		/// </summary>
		public override string LabelText
		{
			get
			{
				DesignDBDocument pDoc=(DesignDBDocument)myOwnerDocument;
				if (pDoc.ShowObjectDesc)
					if (pDoc.ShowObjectName)
						return strText+" "+strID;
					else
						return strText;
				else
					return strID;
			}
		}
		protected override string EditLabelValue
		{
			get
			{
				if (((DesignDBDocument)myOwnerDocument).LabelEditMode==LabelEditMode.ObjectName)
					return strID;
				else
					return strText;
			}
			set
			{
				if (((DesignDBDocument)myOwnerDocument).LabelEditMode==LabelEditMode.ObjectName)
					strID=value;
				else
					strText=value;
			}
		}
		public override void AfterLoad()
		{
			// PowerDesigner-style documents compact the client area and sort the children; others
			// place them through InitChildLocation and fit the group to its content plus 20.
			if (((DesignDBDocument)myOwnerDocument).PDMStyle)
			{
				CompressClientSize(20);
				SortChild(true,false);
			}
			else
			{
				InitChildLocation(20,20,800);
				Rectangle rect=GetContentBounds(false);
				SetClientSize(rect.Right+20,rect.Bottom+20);
			}
		}

		// 刷新表组中所有数据表的宽度设置,并调整表组的范围
		internal void RefreshSize2()
		{
			foreach (DesignDBTableElement item in myItems)
			{
				item.RefreshPreferredWidth();
				item.Resize();
			}
			Rectangle rect=GetContentBounds(false);
			// The group only grows here: it is enlarged when content plus 20 exceeds either client
			// dimension, and never shrunk.
			if (ClientWidth < rect.Right+20 || ClientHeight < rect.Bottom+20)
				SetClientSize(rect.Right+20,rect.Bottom+20);
		}
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			Icon=myOwnerDocument.ImageList[myOwnerDocument.GetImageIndex(this)];
			base.CustomDraw (e);
		}

		public DesignTableGroupElement()
		{
			myBorder.BackColor=System.Drawing.Color.FromArgb(255, 132, 164, 223);
			CaptionBackColor=System.Drawing.SystemColors.Control;
			CaptionColor=System.Drawing.SystemColors.WindowText;
			CaptionAlign=StringAlignment.Near;
			myFont=new System.Drawing.Font("宋体",10,FontStyle.Bold);
		}
		#region 编辑器相关的属性
		
		public override string TagName
		{
			get
			{
				return "tablegroup";
			}
		}

		public override bool LoadProperties(TalvaRia.IPropertyPackage Loader)
		{		
			ReadBounds (Loader);
			if (Loader.HasModified("id"))strID=Loader.GetString("id");
			if (Loader.HasModified("text"))strText=Loader.GetString("text");
			return true;
		}
		public override bool SaveProperties(TalvaRia.IPropertyPackage Saver)
		{		
			WriteBounds (Saver);
			Saver.SetString("id",strID);
			Saver.SetString("text",strText);
			return true;
		}
		#endregion
		public override string Text
		{
			get
			{
				return LabelText;
			}
			// Writing stores strText alone, while reading returns the composed LabelText.
			set
			{
				strText=value;
			}
		}
	}
}
