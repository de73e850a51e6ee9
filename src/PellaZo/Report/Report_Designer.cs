/*
 * Defines the designer-side report elements: image, label, line, panel, pie chart, pie item, pie
 * text and table. Each element stores its settings through LoadProperties and SaveProperties,
 * which use the same keys and defaults, and renders itself through WriteHTML into a
 * ReportHtmlBuilder. When the owning DesignReportDocument has ToRuntimeXSL set and the element has
 * a data source, its ToXML or SupToXML output is wrapped in XSL for-each or value-of nodes built
 * from translated data-source paths, so the data fills the values when the XSL runs. Panel and
 * table also override FixPageLine, which moves a proposed page-break position so the break does
 * not cut through them. All elements read shared state such as Printing and ToRuntimeXSL by
 * casting their owner document to DesignReportDocument.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;
using TalvaRia;
using JalroRia;
using TalneRia;
using ZenviVio;

namespace PellaZo.Report
{
	#region DesignEelement

    #region 图片对象
	/// <summary>
	/// Image element whose raw bytes are stored under the "image" key and whose content can instead
	/// be bound to a data source when generating runtime XSL.
	/// </summary>
	public class DesignReportImage : DesignImageElement
	{
        /// <summary>
        /// Exposed only through ImageKey; LoadProperties and SaveProperties below neither read nor
        /// write it.
        /// </summary>
        protected string			strImageKey = null;
		/// <summary>
		/// Raw image bytes as persisted; LoadProperties decodes them into myImage.
		/// </summary>
		protected byte[]			bsImage		= null;
		protected string			strDataSource = null;

		/// <summary>
		/// AutoSize here matches the default that LoadProperties and SaveProperties use for
		/// "sizemode", so a fresh element saves no sizemode entry.
		/// </summary>
		internal DesignReportImage()
		{
			this.myBorder = new ElementBorder();
			this.intSizeMode = ImageSizeModeConst.AutoSize;
		}

		public override string TagName
		{ 
			get
			{
				return "reportimage";
			}
		}

		#region 转换器显示图片
		/// <summary>
		/// Static, so all image elements share one placeholder bitmap, loaded from an embedded
		/// resource on first access and reused afterwards.
		/// </summary>
		static Image	myDesignImage	= null;
		public Image DesignImage
		{
			get
			{
				if (myDesignImage == null)
				{
					// The stream stays open for the lifetime of the image, as GDI+ requires.
					Stream imageStream = this.GetType().Assembly.GetManifestResourceStream("PellaZo.image.image.bmp");
					myDesignImage = Image.FromStream(imageStream);
				}
				return myDesignImage;
			}
		}
		#endregion

        public string ImageKey
        {
            get
            {
                return this.strImageKey;
            }
            set
            {
                this.strImageKey = value;
            }
        }

		/// <summary>
		/// With no image loaded, the designer shows the placeholder inset 2 pixels from the
		/// top-left corner. While printing, the base drawing runs even when myImage is null, so the
		/// placeholder never appears on printed output.
		/// </summary>
		protected override void CustomDraw(ZenviVio.DesignPaintEventArgs e)
		{
			DesignReportDocument doc = (DesignReportDocument)this.myOwnerDocument;
			if ((this.myImage == null) && (!doc.Printing))
			{
				e.Graphics.DrawImage(this.DesignImage, e.ViewBounds.Left + 2, e.ViewBounds.Top + 2);
			}
			else
			{
				base.CustomDraw(e);
			}
		}

		#region 属性的加载与保存
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			ReportUtil.LoadCommonProperties(Loader, this);
			this.strDataSource	= Loader.GetString("datasource");
			// The bytes are replaced only when the package reports "image" as modified; otherwise
			// the previous bytes are kept and are decoded again below.
			if (Loader.HasModified("image"))
				this.bsImage	= Loader.GetBinary("image");

			this.intSizeMode	= (ImageSizeModeConst)Loader.GetEnum("sizemode", ImageSizeModeConst.AutoSize);

			// Cleared first so that a null or zero-length byte array leaves the element with no
			// image instead of a stale one.
			this.myImage		= null;
			if ((bsImage != null) && (bsImage.Length > 0))
			{
				// The stream stays open for the lifetime of the image, as GDI+ requires.
				MemoryStream stream = new MemoryStream(bsImage);
				this.myImage	= Image.FromStream(stream);
			}
			return true;
		}

		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			ReportUtil.SaveCommonProperties(Saver, this);
			Saver.SetString("datasource"		, this.strDataSource);
			Saver.SetBinary("image"				, this.bsImage);
			Saver.SetEnum("sizemode"			, this.intSizeMode, ImageSizeModeConst.AutoSize);
			return true;
		}
		#endregion
		
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteImageElement(this);
		}


		#region XML输出
		/// <summary>
		/// In runtime-XSL mode with a data source, the properties are written directly into
		/// RootElement, and then the saved "image" child is emptied and given an xsl:value-of over
		/// the translated path, so the image data comes from the data at transform time. In every
		/// other case the base serialization is used.
		/// </summary>
		public override bool ToXML(XmlElement	RootElement)
		{
			DesignReportDocument doc = (DesignReportDocument)this.myOwnerDocument;
			if (doc.ToRuntimeXSL && StringFormatHelper.HasContent(strDataSource))
			{
				XMLPropertyPackage	xmlPpk = myOwnerDocument.CreateXMLPropertyPackage(RootElement);
				this.SaveProperties(xmlPpk);
				myOwnerDocument.AfterWriteXMLProperty(RootElement, this);
				XmlElement imageEl = xmlPpk.GetChildElement("image", true);
				// XmlElement.RemoveAll drops both the saved bytes and the attributes of the
				// "image" child, so only the value-of node remains.
				imageEl.RemoveAll();
				imageEl.AppendChild(XMLHelper.CreateXSLValueOf(RootElement.OwnerDocument, doc.TranslateDataSourcePath(strDataSource)));
				return true;
			}
			return base.ToXML(RootElement);
		}
		#endregion

		public string DataSource
		{
			get
			{
				return strDataSource;
			}
			set
			{
				strDataSource = value;
			}
		}
	}
	#endregion
	#region 标签对象
	public class DesignReportLabel : DesignTextElement
	{
		/// <summary>
		/// By default a label has no border and is single-line, which matches the "multiline"
		/// default of false in LoadProperties.
		/// </summary>
		public DesignReportLabel()
		{
			myBorder = new ElementBorder();
			myBorder.NoBorder = true;
			bolMultiline = false;
		}

		/// <summary>
		/// Persisted under "forbitdatasource" with a default of false; this class only stores it
		/// and exposes it through ForbitDataSource.
		/// </summary>
		protected bool		bolForbitDataSource = false;

		public override string TagName
		{ 
			get
			{
				return "reportlabel";
			}
		}

		#region 属性加载与保存
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			ReportUtil.LoadCommonProperties(Loader, this);
			this.strText		= Loader.GetLongString("text");
			this.intAlign		= (StringAlignment)Loader.GetEnum("align", StringAlignment.Near);
			this.intLineAlign	= (StringAlignment)Loader.GetEnum("linealign", StringAlignment.Center);
            
			this.bolAutoSize	= Loader.GetBoolean("autosize", false);
			this.bolMultiline	= Loader.GetBoolean("multiline", false);
			this.bolForbitDataSource	= Loader.GetBoolean("forbitdatasource", false);
			this.fAngle			= Loader.GetSingle("angle", 0);
			this.bolCoverPageLine = Loader.GetBoolean("coverpageline", true);
			// Records the height after every property above has been applied.
			this.intDesignHeight	= this.Height;
			return true;
		}

		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			ReportUtil.SaveCommonProperties(Saver, this);
			Saver.SetLongString("text", this.strText);
			Saver.SetEnum("align"	, this.intAlign, StringAlignment.Near);
			Saver.SetEnum("linealign", this.intLineAlign, StringAlignment.Center);
            
			Saver.SetBoolean("autosize"	, this.bolAutoSize	, false);
			Saver.SetBoolean("multiline", this.bolMultiline	, false);
			Saver.SetBoolean("forbitdatasource"	, this.bolForbitDataSource, false);
			Saver.SetSingle("angle", this.fAngle, 0);
			Saver.SetBoolean("coverpageline", this.bolCoverPageLine, true);
			return true;
		}
		#endregion

		#region Html输出
		/// <summary>
		/// Writes a span with padding and border. The size style depends on two flags: multiline
		/// with autosize passes false, multiline without autosize passes true, single-line fixed
		/// size passes false, and single-line autosize writes no size style at all.
		/// </summary>
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteStartElement("span");
			myBuilder.WriteAttributeString("id", strID); 
			myBuilder.BeginWriteStyle();
			myBuilder.WritePaddingStyle(this);
			myBuilder.WriteBorderStyle(this);
			if (this.bolMultiline)
			{
				myBuilder.WriteSizeStyle(this, !this.bolAutoSize);
				myBuilder.WriteStyleItem("word-wrap:break-word"); //兼容NS6.2
			}
			else if (!this.bolAutoSize)
				myBuilder.WriteSizeStyle(this, false);

			myBuilder.WriteAlignStyle(this.intAlign);
			myBuilder.WriteVAlignStyle(this.intLineAlign);
		
			myBuilder.EndWriteStyle();

			// Uses the Text property rather than strText, so variables are expanded when the
			// document is printing.
			myBuilder.WriteText(this.Text, this.myFont, intTextColor);

			myBuilder.WriteEndElement();
		}
		#endregion
		
		public bool ForbitDataSource
		{
			get
			{
				return bolForbitDataSource;
			}
			set
			{
				bolForbitDataSource = value;
			}
		}

		/// <summary>
		/// While the document is printing, the getter returns the text with its variables expanded
		/// by ExecuteVariableString; in the designer it returns the raw template. The setter goes
		/// through the base class.
		/// </summary>
		public override string Text
		{
			get
			{
				DesignReportDocument doc = (DesignReportDocument)this.myOwnerDocument;
				if (doc.Printing)
				{
                    return doc.ExecuteVariableString(strText);
				}
				return strText;
			}
			set
			{
				base.Text = value;
			}
		}
	}
	#endregion
	#region 线条
	/// <summary>
	/// Line element that uses no common report properties; it stores only its bounds, its id and
	/// its stroke settings.
	/// </summary>
	public class DesignReportLine : DesignLineElement
	{
		public DesignReportLine()
		{
		}

		public override string TagName
		{ 
			get
			{
				return "reportline";
			}
		}

		#region 属性加载与保存
		/// <summary>
		/// Each default here mirrors SaveProperties: arrows of size 0, width 1, black, flat dash
		/// cap and solid style.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			LoadBounds(Loader);
			strID			= Loader.GetString("id");
			intArrow1Size	= Loader.GetInteger("arrow1size"	, 0);
			intArrow2Size	= Loader.GetInteger("arrow2size"	, 0);
			intLineWidth	= Loader.GetInteger("linewidth"		, 1);
			intColor		= Loader.GetColor("color"			, Color.Black);
			intDashCap		= (DashCap)Loader.GetEnum("dashcap"	, DashCap.Flat);
			intDashStyle	= (DashStyle)Loader.GetEnum("dashstyle"	, DashStyle.Solid);
			return true;
		}

		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			SaveBounds(Saver);
			Saver.SetString("id"			, this.strID);
			Saver.SetInteger("arrow1size"	, intArrow1Size	, 0);
			Saver.SetInteger("arrow2size"	, intArrow2Size	, 0);
			Saver.SetInteger("linewidth"	, intLineWidth	, 1);
			Saver.SetColor("color"			, intColor		, Color.Black);
			Saver.SetEnum("dashcap"			, intDashCap	, DashCap.Flat);
			Saver.SetEnum("dashstyle"		, intDashStyle	, DashStyle.Solid);
			return true;
		}
		#endregion
	}
	#endregion
	#region 区间对象
	public class DesignReportPanel : DesignElementContainer
	{
		public DesignReportPanel()
		{
		}

		/// <summary>
		/// Both modes are copied into the layout manager by DefaultLayoutManager, and HeightMode
		/// also decides whether HTML output gets a size style.
		/// </summary>
		protected ContainerSizeMode		intWidthMode		= ContainerSizeMode.None;
		protected ContainerSizeMode		intHeightMode		= ContainerSizeMode.None;
		/// <summary>
		/// strDataSource repeats the whole panel once per data node, while strInnerDataSource
		/// repeats only the panel's children inside its items element; see SupToXML.
		/// </summary>
		protected string			strDataSource		= null;
		protected string			strInnerDataSource	= null;
		
		public override string TagName
		{ 
			get
			{
				return "reportpanel";
			}
		}

		public ContainerSizeMode WidthMode
		{
			get
			{
				return this.intWidthMode;
			}
			set
			{
				this.intWidthMode = value;
			}
		}

		public ContainerSizeMode HeightMode
		{
			get
			{
				return this.intHeightMode;
			}
			set
			{
				this.intHeightMode = value;
			}
		}

		public string DataSource
		{
			get
			{
				return this.strDataSource;
			}
			set
			{
				this.strDataSource = value;
			}
		}

		public string InnerDataSource
		{
			get
			{
				return this.strInnerDataSource;
			}
			set
			{
				this.strInnerDataSource = value;
			}
		}

		/// <summary>
		/// info.Pos is the proposed break y-coordinate. If it falls at or above the top of the
		/// client area, the break moves to the panel top, pushing the whole panel to the next page.
		/// Otherwise each visible runtime child is asked in turn. Example: Top=100, ClientTop=5,
		/// Pos=103 gives 100.
		/// </summary>
		internal override void FixPageLine(PageLineInfo info)
		{
			//测试是否需要被转折：
			if (this.FixPageLineForNewPage_ConvertPageLine(info))
				return;

            Rectangle rect = this.AbsBounds;
			if (info.Match(rect))
			{
                int startY = rect.Top + this.ClientTop;
				if (info.Pos <= startY)
				{
					info.Pos = rect.Top;
				}
				else
				{
					// Reset before asking the children, so a true value afterwards means a child
					// moved Pos; the loop then stops at the first such child.
					info.Modified = false;
					foreach (DesignElement child in this.myItems)
						if (child.Visible && (!child.InvisibleAtRuntime))
						{
							child.FixPageLine(info);
							if (info.Modified)
							{
								break;
							}
						}
				}
                // Avoids leaving a sliver of the panel on the current page. Example: with Top=100
                // and no child changing a Pos of 120, 120 is below 125, so the break moves to 100;
                // a Pos of 300 stays at 300.
                if (info.Pos < rect.Top + 25) info.Pos = rect.Top;
			}

		}

		#region 属性加载，保存
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			ReportUtil.LoadCommonProperties(Loader, this);
			this.strDataSource		= Loader.GetString("datasource");
			this.strInnerDataSource	= Loader.GetString("innerdatasource");
			this.bolCoverPageLine	= Loader.GetBoolean("coverpageline", true);

			this.intWidthMode		= (ContainerSizeMode)Loader.GetEnum("widthmode", ContainerSizeMode.None);
			this.intHeightMode		= (ContainerSizeMode)Loader.GetEnum("heightmode", ContainerSizeMode.None);
			return true;
		}

		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			ReportUtil.SaveCommonProperties(Saver, this);
			Saver.SetString("datasource"		, strDataSource);
			Saver.SetString("innerdatasource"	, strInnerDataSource);
			Saver.SetBoolean("coverpageline", bolCoverPageLine, true);
			Saver.SetEnum("widthmode"			, this.intWidthMode	, ContainerSizeMode.None);
			Saver.SetEnum("heightmode"			, this.intHeightMode	, ContainerSizeMode.None);
			return true;
		}
		#endregion

		#region 输出为Html
		/// <summary>
		/// Writes a div. It gets a fixed-height size style only when HeightMode is None, and when
		/// there are no visible children a single space is written so the div still has content.
		/// </summary>
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteStartElement("div"); //block
			myBuilder.WriteAttributeString("id", strID); 
			myBuilder.BeginWriteStyle();
			myBuilder.WritePaddingStyle(this);
			myBuilder.WriteBorderStyle(this);
			myBuilder.WriteSizeStyle(this, this.intHeightMode == ContainerSizeMode.None);
			myBuilder.EndWriteStyle();
			DesignElementList	visibleItems	= VisibleItems;
			if (visibleItems.Count > 0)
				myBuilder.WriteReportItems(VisibleItems);
			else
				myBuilder.Writer.WriteString(" ");
			myBuilder.WriteEndElement();

		}
		#endregion

		#region XML输出
		/// <summary>
		/// In runtime-XSL mode the output is nested as: an optional for-each over the data source,
		/// then the reportpanel element with its properties, then the items element, then an
		/// optional for-each over the inner source, then the children. Otherwise the base
		/// serialization is used.
		/// </summary>
		public override bool SupToXML(XmlElement	RootElement)
		{
			DesignReportDocument doc = (DesignReportDocument)myOwnerDocument;
			if (doc.ToRuntimeXSL)
			{
				XmlElement forEachEl = null;
				if (StringFormatHelper.HasContent(this.strDataSource))
				{
					string dataSourcePath = doc.DataSourceDocument.TranslateToLongXPath(this.strDataSource);
					forEachEl = XMLHelper.CreateXSLForeach(RootElement.OwnerDocument, dataSourcePath);
					RootElement.AppendChild(forEachEl);
					// RootElement is reassigned so that the container element below is placed
					// inside the for-each and is repeated for each data node.
					RootElement = forEachEl;
				}
				
				XmlElement containerEl = RootElement.OwnerDocument.CreateElement(this.TagName);
				XMLPropertyPackage	xmlPpk = myOwnerDocument.CreateXMLPropertyPackage(containerEl);
				SaveProperties(xmlPpk);
				myOwnerDocument.AfterWriteXMLProperty(containerEl, this);
				RootElement.AppendChild(containerEl);
				RootElement = containerEl;

				if (StringFormatHelper.HasContent(this.strInnerDataSource))
				{
					XmlElement	itemsEl	= XMLHelper.CreateChildElement(RootElement, myOwnerDocument.ItemsXMLName, true);

					string innerDataSourcePath = doc.DataSourceDocument.TranslateToLongXPath(this.strInnerDataSource);
					forEachEl = XMLHelper.CreateXSLForeach(RootElement.OwnerDocument, innerDataSourcePath); 
					itemsEl.AppendChild(forEachEl);

					ChildToXML(forEachEl, this.myItems);
				}
				else
				{
					XmlElement	itemsEl	= XMLHelper.CreateChildElement(RootElement, myOwnerDocument.ItemsXMLName, true);
					ChildToXML(itemsEl, this.myItems);
				}
				return true;
			}
			return base.SupToXML(RootElement);
		}
		#endregion

		//设置默认的布局管理器
		protected override DesignLayoutManager DefaultLayoutManager
		{
			// A new manager is built on each access from the current width and height modes, so a
			// later change to those modes affects only managers created after it.
			get
			{
				DesignReportDockLayout	manager = new DesignReportDockLayout();
				manager.WidthMode	= this.intWidthMode;
				manager.HeightMode	= this.intHeightMode;
				return manager;
			}
		}

		public override bool NeedDragBar
		{
			get
			{
				// A drag bar is needed only when the element is not docked for printing, that is,
				// when PrintDockStyle is None.
				return (this.intPrintDockStyle == PellaZo.Report.PrintDockStyle.None);
			}
		}
	}
	#endregion
	#region 图表对象
	public class DesignReportPie : DesignPieElement	
	{
		public DesignReportPie()
		{
		}

		protected string	strDataSource = null;

		public override string TagName
		{ 
			get
			{
				return "reportpie";
			}
		}

		#region 属性加载，保存
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			ReportUtil.LoadCommonProperties(Loader, this);
			this.strDataSource			= Loader.GetString("datasource");
			this.ItemBorderColor		= Loader.GetColor("itembordercolor", Color.Black);
			this.ItemBorderWidth		= Loader.GetInteger("itemborderwidth", 1);
			this.ItemBorderDashStyle	= (DashStyle)Loader.GetEnum("itemborderdashstyle", DashStyle.Solid);
			this.intAlign				= (StringAlignment)Loader.GetEnum("align", StringAlignment.Center);

			return true;
		}

		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			ReportUtil.SaveCommonProperties(Saver, this);
			Saver.SetString("datasource", this.strDataSource);
			Saver.SetColor("itembordercolor"		, this.ItemBorderColor		, Color.Black);
			Saver.SetInteger("itemborderwidth"		, this.ItemBorderWidth		, 1);
			Saver.SetEnum("itemborderdashstyle"		, this.ItemBorderDashStyle	, DashStyle.Solid);
		
			Saver.SetEnum("align", (Enum)intAlign , StringAlignment.Center);
		
			return true;
		}
		#endregion	

		#region 输出为Html
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteImageElement(this);
		}
		#endregion

		#region XML输出
		/// <summary>
		/// In runtime-XSL mode with a data source, the pie's properties are written, and its pie
		/// items are placed under items &gt; for-each over the translated path, so one set of items
		/// is generated per data node. Without a data source, or outside XSL mode, the base
		/// serialization is used.
		/// </summary>
		public override bool ToXML(XmlElement	RootElement)
		{
			DesignReportDocument doc = (DesignReportDocument)myOwnerDocument;
			if (doc.ToRuntimeXSL)
			{
				if (StringFormatHelper.HasContent(this.strDataSource))
				{
					XMLPropertyPackage	xmlPpk = myOwnerDocument.CreateXMLPropertyPackage(RootElement);
					this.SaveProperties(xmlPpk);
					myOwnerDocument.AfterWriteXMLProperty(RootElement, this);
					XmlElement	itemsEl	= XMLHelper.CreateChildElement(RootElement, myOwnerDocument.ItemsXMLName, true);
					XmlElement forEachEl = XMLHelper.CreateXSLForeach(
						RootElement.OwnerDocument
						, doc.DataSourceDocument.TranslateToLongXPath(this.strDataSource)); 
					itemsEl.AppendChild(forEachEl);
					ChildToXML(forEachEl, this.myItems);

					return true;
				}
				else
					return base.ToXML(RootElement);
			}
			return base.ToXML(RootElement);
		}
		#endregion

		public string DataSource
		{
			get
			{
				return strDataSource;
			}
			set
			{
				strDataSource = value;
			}
		}

		/// <summary>
		/// Colours are assigned by position, so item 0 gets GetColor(0), item 1 gets GetColor(1),
		/// and so on. Any earlier fill colour is overwritten; FillColor is not among the pie item's
		/// saved properties.
		/// </summary>
		public override void AfterLoad()
		{
			//采用预定义颜色
			int i = 0;
			foreach(DesignReportPieItem item in this.Items)
				item.FillColor = GetColor(i++);
			
			base.AfterLoad();
		}
	}
	#endregion
	#region 图表条目对象
	public class DesignReportPieItem : DesignPieItemElement
	{
		public DesignReportPieItem()
		{
		}

		protected string	strDataSource	= null;

		public override string TagName
		{ 
			get
			{
				return "reportpieitem";
			}
		}

		public string DataSource
		{
			get
			{
				return strDataSource;
			}
			set
			{
				strDataSource = value;
			}
		}

		#region 属性加载与保存
		/// <summary>
		/// Uses no common report properties; only value, data source, id, text and link are stored.
		/// Text is assigned through its property setter.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			this.Value			= Loader.GetDouble("value", 0);
			this.strDataSource	= Loader.GetString("datasource");
			this.strID			= Loader.GetString("id");
			this.Text			= Loader.GetString("text");
			this.strLink		= Loader.GetString("link");
			return true;
		}

		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			Saver.SetDouble("value", Value, 0);
			Saver.SetString("datasource", this.strDataSource);
			Saver.SetString("id", this.strID);
			Saver.SetString("text", this.Text);
			Saver.SetString("link", this.strLink);
			return true;
		}
		#endregion

		#region XML输出
		//Tip文本
		public override string TipText
		{
			// The tooltip combines the item text and its link as separate lines.
			get
			{
				return StringArrayHelper.ConcatLines(new string[]{Text, strLink}, true);
			}
		}

		/// <summary>
		/// In runtime-XSL mode the properties are always written. When a data source is set, the
		/// saved "value" child is replaced by an xsl:value-of, so the slice size comes from the
		/// data.
		/// </summary>
		public override bool ToXML(XmlElement	RootElement)
		{
			DesignReportDocument doc = (DesignReportDocument)myOwnerDocument;
			if (doc.ToRuntimeXSL)
			{
				XMLPropertyPackage	xmlPpk = myOwnerDocument.CreateXMLPropertyPackage(RootElement);
				this.SaveProperties(xmlPpk);
				myOwnerDocument.AfterWriteXMLProperty(RootElement, this);

				if (StringFormatHelper.HasContent(this.strDataSource))
				{
					XmlElement valueEl = xmlPpk.GetChildElement("value", true);
					valueEl.RemoveAll();
					valueEl.AppendChild(XMLHelper.CreateXSLValueOf(valueEl.OwnerDocument, doc.TranslateDataSourcePath(strDataSource)));
				}
				return true;
			}
			return base.ToXML(RootElement);
		}
		#endregion

		#region 包含链接
		/// <summary>
		/// Adds a pie-slice hot spot to the image map. With no transform item, the centre and
		/// radius come from AbsBounds: a rectangle at (10,20) that is 200 by 100 gives centre
		/// (110,70) and radius 100. The slice angles come from myPieItem.
		/// </summary>
		public override bool RegisteLink(HTMLImageMap map, RectangleTransformItem	item)
		{
			if (!HasLink)
				return false;
			if (item == null)
			{
				Rectangle rect = this.AbsBounds;
				map.AddPie(
					rect.Left + rect.Width / 2
					, rect.Top + rect.Height / 2
					, rect.Width / 2
					, myPieItem.StartAngle
					, myPieItem.EndAngle
					, this.Link
					, this.TipText);
				return true;
			}
			else
			{
				// The bounds are clipped to the item's destination area. If nothing overlaps, no
				// link is registered; otherwise only the location is mapped back through
				// UnTransform, and the size is kept.
				Rectangle descRect = Rectangle.Intersect(AbsBounds, item.DescRect);
				if (descRect.Width > 0 && descRect.Height > 0)
				{
					descRect.Location = item.UnTransform(descRect.Location);
					map.AddPie(
						descRect.Left + descRect.Width / 2
						, descRect.Top + descRect.Height / 2
						, descRect.Width / 2
						, myPieItem.StartAngle
						, myPieItem.EndAngle
						, this.Link
						, this.TipText);
					return true;
				}
				else
					return false;
			}
		}
		#endregion
	}
	#endregion
	#region 图表文本对象
	public class DesignReportPieText : DesignPieTextElement
	{
		#region 构造
		public DesignReportPieText()
		{
		
		}
		#endregion

		#region Tag名
		public override string TagName
		{ 
			get
			{
				return "reportpietext";
			}
		}
		#endregion

		#region 属性加载与保存
		//属性加载
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			// Beyond the common properties, only the line alignment is stored, with Center as its
			// default.
			ReportUtil.LoadCommonProperties(Loader, this);
			LineAlign			= (StringAlignment)Loader.GetEnum("linealign", StringAlignment.Center);
			
			return true;
		}
		//属性保存
		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			ReportUtil.SaveCommonProperties(Saver, this);
			Saver.SetEnum("linealign", (Enum)LineAlign , StringAlignment.Center);
		
			return true;
		}
		#endregion
	
		//转为HTML
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			// Rendered as an image, like the pie and the image element.
			myBuilder.WriteImageElement(this);
		}
	}
	#endregion
	#region 表格对象
	public class DesignReportTable : DesignTableElement
	{
		public DesignReportTable()
		{
			// Tables start with a 1-pixel border; InitDesignProperty also sets that width and a
			// black colour.
			myBorder = new ElementBorder();
			myBorder.BorderWidth = 1;
		}

		/// <summary>
		/// When set, the body rows are repeated once per node of this source in runtime XSL; header
		/// rows are not repeated.
		/// </summary>
		protected string	strInnerDataSource = null;
		
		public override string TagName
		{ 
			get
			{
				return "reporttable";
			}
		}

		public string InnerDataSource
		{
			get
			{
				return strInnerDataSource;
			}
			set
			{
				strInnerDataSource = value;
			}
		}

		#region 属性加载与保存
		public override bool LoadProperties(IPropertyPackage	Loader)
		{
			ReportUtil.LoadCommonProperties(Loader, this);
			this.strInnerDataSource	= Loader.GetString("innerdatasource");
			return true;
		}

		public override bool SaveProperties(IPropertyPackage	Saver)
		{
			ReportUtil.SaveCommonProperties(Saver, this);
			Saver.SetString("innerdatasource"	, strInnerDataSource);
			return true;
		}
		#endregion

		#region 输出为Html
		/// <summary>
		/// Writes a table with collapsed borders and fixed layout, then one col element per column
		/// carrying its width. After that comes one tr element per row with a pixel height,
		/// containing only the visible cells.
		/// </summary>
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteStartElement("table");
			myBuilder.WriteAttributeString("id", strID); 
			myBuilder.WriteAttributeString("cellpadding", "0"); 
			myBuilder.WriteAttributeString("cellspacing", "0"); 
			myBuilder.WriteAttributeString("width", this.Width.ToString()); 

			myBuilder.BeginWriteStyle();
			myBuilder.WritePaddingStyle(this);
			myBuilder.WriteBorderStyle(this);
			myBuilder.WriteStyleItem("border-collapse: collapse;table-layout:fixed");
			myBuilder.EndWriteStyle();

			foreach(DesignReportTableColumn	col in this.myColumns)
			{
				myBuilder.WriteStartElement("col");
				myBuilder.WriteAttributeString("style", "width:" + col.Width);
				myBuilder.WriteEndElement();
			}

			foreach(DesignReportTableRow	row in this.myItems)
			{
				//Row
				myBuilder.WriteStartElement("tr");
				myBuilder.WriteAttributeString("style", "height:" + row.Height + "px");
				foreach(DesignReportTableCell	cell in row.Items)
					if (cell.Visible)
						cell.WriteHTML(myBuilder);
				myBuilder.WriteEndElement();
			}

			myBuilder.WriteEndElement();
		}
		#endregion

		#region XML输出
		/// <summary>
		/// In runtime-XSL mode with an inner data source, the output order is: properties, then
		/// columns, then rows marked TableHead written once, then a for-each containing the
		/// remaining rows. Header rows therefore come before the body even if they appear later in
		/// myItems.
		/// </summary>
		public override bool ToXML(XmlElement	RootElement)
		{
			DesignReportDocument doc = (DesignReportDocument)myOwnerDocument;
			if (doc.ToRuntimeXSL && StringFormatHelper.HasContent(this.strInnerDataSource))
			{
				this.WriteProperty(RootElement);
				XmlElement	itemsEl	= XMLHelper.CreateChildElement(RootElement, myOwnerDocument.ItemsXMLName, true);
				ChildToXML(itemsEl, this.myColumns);

				DesignElementList	outItems = new DesignElementList();
				foreach(DesignReportTableRow row in myItems)
					if (row.TableHead)
						row.SupToXML(itemsEl);
					else
						outItems.Add(row);

				string innerDataSourcePath = doc.DataSourceDocument.TranslateToLongXPath(this.strInnerDataSource);
				XmlElement forEachEl = XMLHelper.CreateXSLForeachChildElement(itemsEl, innerDataSourcePath);
				ChildToXML(forEachEl, outItems);

				return true;
			}
			return base.ToXML(RootElement);
		}
		#endregion

		#region 初始化表格
		/// <summary>
		/// Rows and columns are created in this order, each taking the owner document, parent, a
		/// sequential id such as Row0 or Col0, and the given size. ExecuteLayout runs afterwards so
		/// that row and cell positions are computed.
		/// </summary>
		internal void InitTable(int Rows, int Cols, int CellWidth, int CellHeight)
		{
			//初始化表格对象
			for(int	i=0; i<Rows; i++)
			{
				DesignReportTableRow	row	= new DesignReportTableRow();
				myItems.Add(row);
				row.OwnerDocument	= myOwnerDocument;
				row.Parent	= this;
				row.ID		= "Row" + i.ToString();
				row.Height	= CellHeight;
			}
			for(int	i=0; i<Cols; i++)
			{
				DesignReportTableColumn	col	= new DesignReportTableColumn();
				myColumns.Add(col);
				col.OwnerDocument	= myOwnerDocument;
				col.Parent	= this;
				col.ID		= "Col" + i.ToString();
				col.Width	= CellWidth;
			}
			ExecuteLayout();
		}
		#endregion

		//初始化设计属性
		public override bool InitDesignProperty()
		{
			// The cell size is the element size divided by the counts entered in the dialog, using
			// integer division. Example: width 301 with 4 columns gives cells 75 pixels wide, and
			// the leftover pixel is dropped.
			base.InitDesignProperty();
			this.Border.BorderWidth = 1;
			this.Border.BorderColor = Color.Black;

			using (dlgInsertTable	dlg = new dlgInsertTable())
			{
				dlg.ShowDialog();

				int CellWidth	= this.Width / dlg.InputCols;
				int CellHeight	= this.Height / dlg.InputRows;

				this.InitTable(dlg.InputRows, dlg.InputCols, CellWidth, CellHeight);
			}
			return true;
		}

		#region 函数重载
		//创建单元格
		protected override DesignTableCellElement NewCellElement()
		{
			// Lets the base table create report-specific cells; NewColumn below does the same for
			// columns.
			return new DesignReportTableCell();
		}
		
		//创建列
		protected override DesignTableColumnElement NewColumn()
		{
			return new DesignReportTableColumn();
		}
		#endregion

		/// <summary>
		/// Finds the first row whose top lies below Pos and breaks at the top of the row before it,
		/// delegating to that row's content when it has exactly one visible item. Example: Top=100
		/// with row tops 0, 30 and 60: Pos=145 finds the row at 60 and breaks at 130.
		/// </summary>
		internal override void FixPageLine(PageLineInfo info)
		{
			//测试是否需要被转折：
			if (this.FixPageLineForNewPage_ConvertPageLine(info))
				return;

            Rectangle rect = this.AbsBounds;
			if (info.Match(rect))
			{
                int startY = rect.Top + this.ClientTop; //两个区间边框放在一起时，会导致截断过早
				if (info.Pos <= startY)
				{
					info.Pos = rect.Top;
				}
				else
				{
					// Becomes true when some row starts below Pos; if it stays false, Pos lies in
					// or below the last row.
					bool	b = false;
					for(int i=0;i<myItems.Count;i++)
					{
						DesignReportTableRow	row = (DesignReportTableRow) myItems[i];
						if (row.RowTop + rect.Top > info.Pos)
						{
							if (i>0)
							{
								//试图在前一行结束的位置
								DesignReportTableRow prevRow = (DesignReportTableRow) myItems[i-1];
								if (prevRow.VisibleItems.Count == 1)
								{
									prevRow.VisibleItems[0].FixPageLine(info);
								}
								else
									info.Pos = ((DesignReportTableRow) myItems[i-1]).RowTop + rect.Top;
							}
							else
								info.Pos = rect.Top; //表示允许的最低位置
							b = true;
							break;
						}
					}

					//最后一行（第一列）还放不下？
					if (!b && myItems.Count > 0)
					{
						// Example: with the last row at top 60, height 30 and Top=100, a Pos of
						// 175 is above its bottom at 190, so the break moves to 160 unless the row
						// has a single cell that handles it.
						DesignReportTableRow	row = (DesignReportTableRow) myItems.LastElement;
						if (row.RowTop + row.Height + rect.Top > info.Pos)
						{
							if (row.Cells.Count == 1)
								row.Cells[0].FixPageLine(info);
							else
								info.Pos = row.RowTop + rect.Top;
						}
					}

                    // A break that would leave only the border area of the table on the page moves
                    // to the table top instead.
                    if (info.Pos <= rect.Top + this.ClientTop) info.Pos = rect.Top;
				}
			}

		}


		public override bool NeedDragBar
		{
			get
			{
				// As with the panel, a drag bar is shown only when PrintDockStyle is None.
				return (this.intPrintDockStyle == PellaZo.Report.PrintDockStyle.None);
			}
		}
	
	}
	#endregion

	#endregion
}
