/*
 * Report-level design document that owns a report data source and a page-split collection, and
 * turns the design into a printable runtime report. CreateRuntimeDocument serialises the design
 * into an XSLT stylesheet and runs the data source into a data XML. The stylesheet is applied to
 * that data and the result is loaded into a new document in printing mode. While the stylesheet is
 * built, ToRuntimeXSL is set, so ToXML leaves out the data source and AfterWriteXMLProperty
 * rewrites link and text content into xsl:value-of nodes. RefreshPages splits the document height
 * into pages, letting child elements move each break through FixPageLine. Built-in variables such
 * as pageindex and pagecount come from the current page fields whenever variable strings are
 * expanded.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Data;
using PellaZo;
using DataSourceDom;
using PellaZo.Report.DataSource;
using ZenviVio;
using TalneRia;
using JalroRia;
using SelbeNix;
using TalvaRia;

namespace PellaZo.Report
{
	/// <summary>
	/// 报表文档对象
	/// </summary>
	public class DesignReportDocument : DesignDocument
	{
		#region Fields

		/// <summary>
		/// 报表数据源文档
		/// </summary>
		protected ReportDataSourceDocument myDataSourceDocument = null;
        /// <summary>
        /// 报表打印时间
        /// </summary>
        protected DateTime dtmPrintTime = DateTime.Now;

		/// <summary>
		/// 设计时的背景图片
		/// </summary>
		protected Image myDesignBackGroundImage = null;

		/// <summary>
		/// 是否绘制背景
		/// </summary>
		protected bool bolDrawBackGround = false;

		/// <summary>
		/// 打印状态
		/// </summary>
		protected bool bolPrinting = false;

		/// <summary>
		/// 内部页码修正系数
		/// </summary>
		protected int intPageIndexfix = 1;
		/// <summary>
		/// 实际的页码
		/// </summary>
		protected int intPageIndex = 0;

		/// <summary>
		/// 是否允许跳页打印
		/// </summary>
		protected bool bolEnableJumpPrint = false;
		/// <summary>
		/// 跳页打印位置
		/// </summary>
		protected int intJumpPrintPosition = 100;

		/// <summary>
		/// 页码分割集合
		/// </summary>
		protected PrintPageCollection myPages = new PrintPageCollection();

		/// <summary>
		/// 页眉高度
		/// </summary>
		protected int intHeadHeight = 0;
		/// <summary>
		/// 页脚高度
		/// </summary>
		protected int intTailHeight = 0;

		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		public DesignReportDocument()
		{
			// Child elements are stored under this XML element name, and FixAllOutputTextXSLT
			// skips the element with this name.
			strItemsXMLName = "ReportItems";
			myPages.Reset();
			// The data source document is created once here and linked back to this report; Clear
			// and FromXML later reuse this same instance instead of replacing it.
			myDataSourceDocument = new ReportDataSourceDocument();
			myDataSourceDocument.Document = this;
			bolCanMove = false;
		}

        #region DataSourceDocument

        /// <summary>
        /// 得到报表数据源文档
        /// </summary>
        public DataSourceDocument DataSourceDocument
        {
            get
            {
                return myDataSourceDocument;
            }
        }
        /// <summary>
        /// 得到报表变量
        /// </summary>
        public ValueTextCollection ReportVaraibles
        {
            get
            {
                // Returns the stored variable collection, which lacks the built-in page and time
                // variables; RuntimeVariables and ExecuteVariableString add those.
                return myDataSourceDocument.Variables;
            }
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void CloseDBConnection()
        {
            myDataSourceDocument.CloseDBConnectioin();
        }
        /// <summary>
        /// 数据库连接
        /// </summary>
        public IDbConnection DBConnection
        {
            get
            {
                return myDataSourceDocument.DBConnection;
            }
            set
            {
                myDataSourceDocument.DBConnection = value;
            }
        }

        /// <summary>
        /// 是否需要数据库连接
        /// </summary>
        public bool NeedConnection
        {
            get
            {
                return myDataSourceDocument.NeedConnection;
            }
            set
            {
                myDataSourceDocument.NeedConnection = value;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// 执行变量字符串
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
		internal string ExecuteVariableString(string strText)
		{
			// The built-in page and time values are added to the clone, not to the report's stored
			// variable collection.
			ValueTextCollection vs = (ValueTextCollection)myDataSourceDocument.Variables.Clone();
			AddInnerVariables(vs);
			return DataSourceDocument.StaticExecuteVariableString(strText, vs);
		}

		/// <summary>
		/// 得到运行时的变量集合
		/// </summary>
		public ValueTextCollection RuntimeVariables
		{
			get
			{
				// A new collection is built on every read, so each caller gets a snapshot whose
				// pageindex matches the page index at that moment.
				ValueTextCollection vs = new ValueTextCollection();
				vs.CopyFrom(myDataSourceDocument.Variables);
                AddInnerVariables(vs);
				return vs;
			}
		}
        /// <summary>
        /// 加入内部变量
        /// </summary>
        /// <param name="vs"></param>
        protected virtual void AddInnerVariables(ValueTextCollection vs)
        {
            // The shown page number is intPageIndex plus the fix value, so with the default fix of
            // 1 the page at index 0 shows as 1. pagecount is the size of the last page split.
            vs.Set("pageindex", Convert.ToString(intPageIndex + intPageIndexfix));
            vs.Set("pagecount", myPages.Count.ToString());
            // Date and time parts come from PrintTime, which defaults to the moment the document
            // was constructed, and are not zero-padded: minute 5 becomes "5". The seconds key is
            // spelled "secend", and templates must use that spelling.
            vs.Set("year", dtmPrintTime.Year.ToString());
            vs.Set("month", dtmPrintTime.Month.ToString());
            vs.Set("day", dtmPrintTime.Day.ToString());
            vs.Set("hour", dtmPrintTime.Hour.ToString());
            vs.Set("minute", dtmPrintTime.Minute.ToString());
            vs.Set("secend", dtmPrintTime.Second.ToString());
        }

		/// <summary>
		/// 校正画布信息（直接修改对象的布局属性）
		/// </summary>
		/// <param name="ReSize"></param>
		public override void FixBounds(bool ReSize)
		{
			// Bounds grow to cover the content extent, or are set to it exactly when ReSize is
			// true.
			Rectangle cr = GetContentBounds(false);

			// The old bounds are kept so the repainted area covers both the old and the new
			// extent.
			Rectangle old = myBounds;
			if (myBounds.Width < cr.Right)
				myBounds.Width = cr.Right;
			if (myBounds.Height < cr.Bottom)
				myBounds.Height = cr.Bottom;
			if (ReSize)
			{
				myBounds.Width = cr.Right;
				myBounds.Height = cr.Bottom;
			}
			// A 300 by 300 floor applies either way; content ending at 120,80 with ReSize gives
			// 300 by 300 before FixSize runs.
			if (myBounds.Width < 300)
				myBounds.Width = 300;
			if (myBounds.Height < 300)
				myBounds.Height = 300;
			myBounds.Size = FixSize(myBounds.Size);

			// The scroll area adds a 20-unit margin past the bottom-right corner and is scaled by
			// the view scale. The control is updated and repainted only when that size changes.
			Size sz = new Size(myBounds.Right + 20, myBounds.Bottom + 20);

			sz = myViewScale.Transform(sz);
			if (myControl != null)
				if (!myControl.AutoScrollMinSize.Equals(sz))
				{
					myControl.AutoScrollMinSize = sz;
					AddInvalidateRect(Rectangle.Union(myBounds, old));
				}
		}

        /// <summary>
        /// 报表打印时间
        /// </summary>
        public DateTime PrintTime
        {
            get
            {
                return dtmPrintTime;
            }
            set
            {
                dtmPrintTime = value;
            }
        }

		/// <summary>
		/// 得到运行时的XPath字符串
		/// </summary>
		/// <param name="strPath"></param>
		/// <returns></returns>
		public string TranslateDataSourcePath(string strPath)
		{
			// This is the same translation that OutputTextXSLT applies to bracketed names that are
			// neither %...% nor prefixed with xsl:.
			return myDataSourceDocument.TranslateToXPath(strPath);
		}
		/// <summary>
		/// 判断是否能够在该文档中创建该对象
		/// </summary>
		/// <param name="vParent"></param>
		/// <param name="vTagName"></param>
		/// <returns></returns>
		public override bool CanCreateElement(DesignElementContainer vParent, string vTagName)
		{
			// A dock or flow layout is refused in a container that already has a layout manager.
			// Nothing at all may be created directly in a table or table row, whatever the tag.
			if (vTagName == "reportdocklayout" || vTagName == "reportflowlayout")
				if (vParent.HasLayoutManager)
					return false;
			if (vParent is DesignReportTable)
				return false;
			else if (vParent is DesignReportTableRow)
				return false;
			else return true;
		}

		#endregion

		#region Methods - Properties
	
		/// <summary>
		/// ****读取设计对象的属性从属性包
		/// </summary>
		/// <param name="Loader"></param>
		/// <returns></returns>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			// desc, name and title change only when the package marks them modified. The header,
			// footer, background and page settings are read unconditionally, so any missing key
			// resets that setting to its default.
			ReadBounds(Loader);
			if (Loader.HasModified("desc"))
				strDesc = Loader.GetString("desc");
			if (Loader.HasModified("name"))
				strName = Loader.GetString("name");
			if (Loader.HasModified("title"))
				strTitle = Loader.GetString("title");
			if (Loader.HasModified("backcolor"))
				myBorder.BackColor = Loader.GetColor("backcolor", DefaultBackColor);
			if (Loader.HasModified("backcolor"))
				myBorder.BackColor = Loader.GetColor("backcolor", DefaultBackColor);
			intHeadHeight = Loader.GetInteger("headheight", 0);
			intTailHeight = Loader.GetInteger("tailheight", 0);
			bolDrawBackGround = Loader.GetBoolean("drawbackground", false);
			myPages.LeftMargin = Loader.GetInteger("pageleftmargin", 0);
			myPages.TopMargin = Loader.GetInteger("pagetopmargin", 0);
			myPages.RightMargin = Loader.GetInteger("pagerightmargin", 0);
			myPages.BottomMargin = Loader.GetInteger("pagebottommargin", 0);
			// The defaults 827 by 1169 and PaperKind A4 match those SaveProperties passes.
			myPages.PaperWidth = Loader.GetInteger("paperwidth", 827);
			myPages.PaperHeight = Loader.GetInteger("paperheight", 1169);
			myPages.Landscape = Loader.GetBoolean("landscape", false);
			myPages.PaperKind = (PaperKind)Loader.GetEnum("paperkind", PaperKind.A4);
			myBounds.Size = FixSize(myBounds.Size);
			// The change notification is raised only when the package reports FromUI.
			if (Loader.FromUI)
				RaiseChangeElement(this);
			return true;
		}
		/// <summary>
		/// ****将对象的属性写入到属性包中
		/// </summary>
		/// <param name="Saver"></param>
		/// <returns></returns>
		public override bool SaveProperties(IPropertyPackage Saver)
		{
			// The base writes the common properties; here each page and header key read by
			// LoadProperties is written with the same default the loader uses.
			base.SaveProperties(Saver);
			Saver.SetBoolean("drawbackground", bolDrawBackGround, false);
			Saver.SetInteger("pageleftmargin", myPages.LeftMargin, 0);
			Saver.SetInteger("pagetopmargin", myPages.TopMargin, 0);
			Saver.SetInteger("pagerightmargin", myPages.RightMargin, 0);
			Saver.SetInteger("pagebottommargin", myPages.BottomMargin, 0);
			Saver.SetInteger("paperwidth", myPages.PaperWidth, 827);
			Saver.SetInteger("paperheight", myPages.PaperHeight, 1169);
			Saver.SetBoolean("landscape", myPages.Landscape, false);
			Saver.SetEnum("paperkind", myPages.PaperKind, PaperKind.A4);
			Saver.SetInteger("headheight", intHeadHeight, 0);
			Saver.SetInteger("tailheight", intTailHeight, 0);
			return true;
		}

		#endregion

		#region Methods - HTML

		/// <summary>
		/// All report items are wrapped in one div whose inline style carries the font and the
		/// document Width.
		/// </summary>
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteStartElement("div");
			myBuilder.WriteAttributeString("style","font-family:宋体; font-size: 9 pt;  width:" + Width);
			myBuilder.WriteReportItems(this.myItems);
			myBuilder.WriteEndElement();
		}

		#endregion

		#region Properties - Printing

		/// <summary>
		/// 得到/设置报表设计的背景图片
		/// </summary>
		public Image DesignBackGroundImage
		{
			get
			{
				return myDesignBackGroundImage;
			}
			set
			{
				myDesignBackGroundImage = value;
			}
		}

		/// <summary>
		/// 是否绘制背景
		/// </summary>
		public bool DrawBackGround
		{
			get
			{
				return bolDrawBackGround;
			}
			set
			{
				bolDrawBackGround = value;
			}
		}
		/// <summary>
		/// 是否处于打印状态
		/// </summary>
		public bool Printing
		{
			get
			{
				return bolPrinting;
			}
			set
			{
				bolPrinting = value;
			}
		}
		/// <summary>
		/// 得到/设置页码修正系数
		/// </summary>
		public int PageIndexfix
		{
			get
			{
				return intPageIndexfix;
			}
			set
			{
				intPageIndexfix = value;
			}
		}
		/// <summary>
		/// 得到实际的页码
		/// </summary>
		public int PageIndex
		{
			get
			{
				return intPageIndex;
			}
		}
		/// <summary>
		/// Sets the value that AddInnerVariables uses for pageindex.
		/// </summary>
		internal void SetPageIndex(int vIndex)
		{
			intPageIndex = vIndex;

		}
		/// <summary>
		/// 是否允许跳页打印
		/// </summary>
		public bool EnableJumpPrint
		{
			get
			{
				return bolEnableJumpPrint;
			}
			set
			{
				bolEnableJumpPrint = value;
			}
		}
		/// <summary>
		/// 得到/设置跳页打印位置
		/// </summary>
		public int JumpPrintPosition
		{
			get
			{
				return intJumpPrintPosition;
			}
			set
			{
				intJumpPrintPosition = value;
			}
		}
		/// <summary>
		/// 得到起始页
		/// </summary>
		/// <returns></returns>
		public virtual int GetStartPageIndex()
		{
			// With jump printing on, returns the first page whose bottom lies past
			// JumpPrintPosition. For pages ending at 500 and 1000 with position 700, page 1 is
			// returned. If jump printing is off, the position is not positive, or no page reaches
			// it, the result is 0.
			if (bolEnableJumpPrint && intJumpPrintPosition > 0)
			{
				for (int i=0;i<myPages.Count;i++)
					if (myPages[i].Bottom > intJumpPrintPosition)
						return i;
			}
			return 0;
		}

		/// <summary>
		/// 得到/设置页码分割集合
		/// </summary>
		public PrintPageCollection Pages
		{
			get
			{
				return myPages;
			}
			set
			{
				myPages = value;
			}
		}
		internal void RefreshPages()
		{
			// A display device context is used, so pages can be split without a printer. The size
			// is refreshed first because the split reads Height.
			using(Windows32.DeviceContexts dc = Windows32.DeviceContexts.CreateDisplayDC())
			{
				using(Graphics g = dc.CreateGraphics())
				{
					RefreshSize(g);
					RefreshPages(g);
				}
			}
		}
		internal void RefreshPages(System.Drawing.Graphics g)
		{
			// The page list is rebuilt from scratch, and only the body between the header and
			// footer heights is split.
			myPages.Clear();
			myPages.DocumentHeight = Height;
			myPages.Reset(g);
			myPages.HeadHeight = HeadHeight;
			myPages.TailHeight = TailHeight;
			myPages.Top = Top + HeadHeight;
			// lasth is the body height to cover: Height 3000 with a header of 100 and a footer of
			// 50 gives 2850.
			int lasth = Height - HeadHeight - TailHeight;
			int lastpos = myPages.Top;
			myPages.MinPageHeight = 15;

			// Pages are added until the collection's Height reaches lasth.
			while (myPages.Height < lasth)
			{
				// Each new page proposes its natural bottom as the break, FixPageLine lets child
				// elements move it, and the page is cut at the returned position.
				PrintPage pp = myPages.NewPage();
				PageLineInfo inf = new PageLineInfo(myPages.Top, lastpos, pp.Bottom, myPages.Count);
				inf.MinPageHeight = myPages.MinPageHeight;
				FixPageLine(inf);
				pp.Height = inf.Pos - pp.Top;
				// A page shorter than MinPageHeight (15) after adjustment falls back to the
				// standard page height.
				if (pp.Height < myPages.MinPageHeight)
					pp.Height = myPages.StandardHeight;
				// This page's bottom becomes the previous break position passed in for the next
				// page.
				lastpos = pp.Bottom;
				myPages.Add(pp);
			}
			// The last page is trimmed by the overshoot: pages totalling 3000 against a body of
			// 2850 shorten the last page by 150.
			if (myPages.Count > 0)
				myPages.LastPage.Height = myPages.LastPage.Height - (myPages.Height - lasth);
		}
		internal override void FixPageLine(PageLineInfo info)
		{
			// The break is offered to each top-level item in turn, with Modified reset before each
			// call. The first item that changes it ends the search, so later items are not
			// consulted.
			foreach(DesignElement allelements in myItems)
			{
				info.Modified = false;
				allelements.FixPageLine(info);
				if (info.Modified)
					return;
			}
		}

		internal int FixPageLine(int Pos)
		{
			// Fixes a single position with zero top, zero previous position and zero page count,
			// and returns the adjusted position.
			PageLineInfo pd = new PageLineInfo(0, 0, Pos, 0);
			FixPageLine(pd);
			return pd.Pos;
		}
		#endregion

		#region Methods - Override

		/// <summary>
		/// ** 判断是否需要重绘
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <returns></returns>
		public override bool InvalidSize(int width, int height)
		{
			// While printing, a zero width or height returns false at once; otherwise the shared
			// rectangle check decides.
			if (bolPrinting)
                if (width == 0 || height == 0) return false;
			return RectangleCommon.PaintInvalidSize(width, height);
		}

		/// <summary>
		/// ****重绘画布
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool RefreshView(DesignPaintEventArgs e)
		{
			{
				// The border is switched off only for printed output and is re-enabled after the
				// base paint, so it is on again for the next screen paint.
				if (bolPrinting)
					myBorder.Enable = false;
				// In design mode a background image replaces the back color. The back color
				// becomes transparent, and only the part of the image inside the clip rectangle is
				// drawn, anchored at the document's top-left at the image's own size.
				if (DesignMode)
					if (myDesignBackGroundImage != null)
					{
						myBorder.BackColor = System.Drawing.Color.Transparent;
						Rectangle b = myBounds;
						b.Size = myDesignBackGroundImage.Size;
						// Source offsets are the clip's distance from the document origin: a clip
						// starting at 150,40 on bounds at 10,10 draws from image pixel 140,30.
						Rectangle crect = Rectangle.Intersect(b, e.ClipRect);
						if (!crect.IsEmpty)
							e.Graphics.DrawImage(
								myDesignBackGroundImage, 
								crect,
								crect.Left - b.Left,
								crect.Top - b.Top,
								crect.Width, 
								crect.Height, 
								GraphicsUnit.Pixel);
					}
					else
						myBorder.BackColor = DefaultBackColor;
				base.RefreshView(e);
				myBorder.Enable = true;
			}
			return true;
		}
		#endregion
		
		#region Events


		/// <summary>
		/// 链接单击事件
		/// </summary>
		public event EventHandler LinkClick;
	
		/// <summary>
		/// The link text is passed as the sender with null event args, so handlers must cast sender
		/// to string.
		/// </summary>
		protected virtual void OnLinkClick(string strLink)
		{
			if (LinkClick != null)
				LinkClick(strLink, null);
		}

		/// <summary>
		/// 发生鼠标按键事件
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool HandleMouseDown(DesignEventArgs e)
		{
			// Outside design mode a click does not select or edit. It raises LinkClick for the
			// element under the pointer when that element's Link has content, and the event is
			// reported as handled.
			if (bolDesignMode)
				return base.HandleMouseDown(e);
			else
			{
				DesignElement de = GetElementByPos(e.X, e.Y, true);
				if (de != null)
					if (StringFormatHelper.HasContent(de.Link))
						OnLinkClick(de.Link);
			}
			return true;
		}
		/// <summary>
		/// 发生鼠标移动事件
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool HandleMouseMove(DesignEventArgs e)
		{
			if (bolDesignMode)
				return base.HandleMouseMove(e);
			else
			{
				// Outside design mode the cursor is a hand over elements with a link and the
				// default cursor elsewhere. myControl is dereferenced without the null check that
				// FixBounds makes.
				bool bolCanHand = false;
				DesignElement de = GetElementByPos(e.X, e.Y, true);
				if (de != null)
					if (StringFormatHelper.HasContent(de.Link))
					{
						myControl.Cursor = System.Windows.Forms.Cursors.Hand;
						bolCanHand =  true;
					}
				if (!bolCanHand)
					myControl.Cursor = System.Windows.Forms.Cursors.Default;
			}
			return true;
		}
		#endregion

		#region Methods - OutputTextXSLT

		/// <summary>
		/// 写完XML报表对象属性后进行的事件（如果myElement不是临时的则反映的是运行前或后的属性，如果是临时的则反映的是运行时进行对象）
		/// </summary>
		/// <param name="myElement"></param>
		/// <param name="element"></param>
		public override void AfterWriteXMLProperty(XmlElement myElement,DesignElement element)
		{
			// Runs only while the runtime stylesheet is generated. Labels with ForbitDataSource
			// keep their text literal; for all other elements the link and text children become
			// XSLT output.
			if (ToRuntimeXSL)
			{
				if (element is DesignReportLabel)
					if (((DesignReportLabel)element).ForbitDataSource)
						return;
				InnerOutputTextXSLT(myElement,"link");
				InnerOutputTextXSLT(myElement,"text");
			}
		}
		private void InnerOutputTextXSLT(XmlElement RootElement,string strName)
		{
			// The named child is looked up with the false flag and skipped when none is returned.
			// It is converted only when it has children and all of them are text nodes, so
			// existing markup is left as is.
			XmlElement text = XMLHelper.CreateChildElement(RootElement, strName, false);
			if (text != null)
			{
				if ((text.ChildNodes.Count>0) && (XMLHelper.AllChildIsTextNode(text)))
				{
					string strText = text.InnerText;
					XMLHelper.RemoveAllChild(text);
					OutputTextXSLT(text,strText);
				}
			} 
		}

		internal void FixAllOutputTextXSLT(XmlElement RootElement)
		{
			// Applies the same text-to-XSLT rewrite to each direct child element except the item
			// list.
			foreach(XmlNode node in RootElement.ChildNodes)
				if ((node is XmlElement) && node.Name != strItemsXMLName)
				{
					XmlElement myElement = (XmlElement)node;
					if (myElement.ChildNodes.Count>0 && XMLHelper.AllChildIsTextNode(myElement))
					{
						string strText = myElement.InnerText;
						XMLHelper.RemoveAllChild(myElement);
						OutputTextXSLT(myElement,strText);
					}
				}
			
		}
		internal virtual void OutputTextXSLT(XmlElement myElement,string strText)
		{
			XmlDocument myXMLDocument = myElement.OwnerDocument;
			// The text is split on [ and ]: even entries are literal text and odd entries are
			// names found between brackets. "Total: [sum]" gives the literal "Total: " and the
			// name "sum".
			string[] s = StringAnalyseHelper.AnalyseVariableString(strText, "[", "]");
			for(int i=0;i<s.Length;i++)
				if (i%2==0)
					myElement.AppendChild(
						myXMLDocument.CreateTextNode(s[i]));
				else
				{
					string var = s[i];
					// Names wrapped in % are written back as literal bracketed text instead of
					// becoming XPath.
					if (var.StartsWith("%") && var.EndsWith("%"))
						myElement.AppendChild(
							myXMLDocument.CreateTextNode("[" + var + "]"));
					else
					{
						string strTrans=null;
						// A name prefixed with xsl: is used as a raw XPath expression once the
						// prefix is removed; any other name is translated through the data source.
						// Either way the result becomes an xsl:value-of element.
						if (var.StartsWith("xsl:"))
							strTrans = var.Substring(4);
						else
							strTrans = myDataSourceDocument.TranslateToXPath(var);
						XmlElement vText = XMLHelper.CreateXSLValueOf(myXMLDocument, strTrans);
						myElement.AppendChild(vText);
					}
				}
		}

		#endregion

		public virtual DesignElement CreateRuntimeDocument()
		{
			// The stylesheet is built from the current design before the data source runs.
			XmlDocument mXsl = CreateRuntimeXSLTDocument();
			XmlDocument xd = new XmlDocument();
			SystemDebug.Instance.DebugPrintLine("------- 开始执行数据源 -----------");
			TickCountSpan span = new TickCountSpan();
			// The data XML root is named after the data source. If the data source script fails to
			// start, null is returned and no document is built.
			xd.AppendChild(xd.CreateElement(myDataSourceDocument.XMLName));
			if (!myDataSourceDocument.StartScript())
				return null;
			// DesignMode is switched off only while the data is exported, and restored afterward.
			myDataSourceDocument.DesignMode = false;
			myDataSourceDocument.ToDataXML(xd.DocumentElement);
			myDataSourceDocument.DesignMode = true;

			SystemDebug.Instance.DebugPrintLine("------ 结束执行数据源 耗时 " + span.GetSpan() + " 毫秒 ------");
			SystemDebug.Instance.DebugPrintLine("------- 开始生成报表文档[" + strTitle + "] --------------");
			span.Reset();
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// The stylesheet is applied to the data XML, and the resulting text is reloaded into
			// mXsl, which now holds the generated report XML.
			XslTransform xt = new XslTransform();
			xt.Load(mXsl, null, null);
			xt.Transform(xd, null, xtw, null);
			xtw.Close();
			string strXML = sw.ToString();
			sw.Close();
			mXsl.LoadXml(strXML);
			// The new document gets the variables and connection before loading, and the variables
			// are copied again after FromXML.
			DesignReportDocument doc = new DesignReportDocument();
			doc.DataSourceDocument.Variables.CopyFrom(this.myDataSourceDocument.Variables);
			doc.DBConnection = this.DBConnection;
			doc.bolFastLoad = true;
			doc.DesignMode = false;
			doc.Runtime = true;
			doc.FromXML(mXsl.DocumentElement);
			doc.DataSourceDocument.Variables.CopyFrom(this.myDataSourceDocument.Variables);
			doc.DesignMode = false;
			doc.Runtime = true;
			doc.DesignMode = false;
			// The result is marked as printing and placed at the origin, with a width one less
			// than the standard page width.
			doc.Printing = true;
			doc.Pages.Reset();
			doc.Width = doc.Pages.StandardWidth - 1;
			doc.Left = 0;
			doc.Top = 0;
			SystemDebug.Instance.DebugPrintLine("------ 结束生成报表文档[" + strTitle + "] 耗时 " + span.GetSpan() + " 毫秒 ------");
			return doc;
		}

		public override int MaxWidth
		{
			get
			{
				// MaxWidth and MinWidth both equal the standard page width, so the document width
				// is held to the page.
				return myPages.StandardWidth;
			}
		}
		public override int MinWidth
		{
			get
			{
				return myPages.StandardWidth;
			}
		}
		internal virtual XmlDocument CreateRuntimeXSLTDocument()
		{
			// The flag stays set while ToXML runs, so the data source is skipped and
			// AfterWriteXMLProperty rewrites text; it is cleared before returning.
			ToRuntimeXSL = true;
			XmlDocument doc = new XmlDocument();
			StringBuilder sb = new StringBuilder();
			// The skeleton has one template that matches the data root and emits an empty element
			// with this TagName. ToXML then fills that element, so the report markup becomes the
			// template body.
			sb.Append("<xsl:stylesheet xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" version=\"1.0\">");
			sb.Append("<xsl:template match=\"/*\">");
			sb.Append("<" + TagName + " />");
			sb.Append("</xsl:template>");
			sb.Append("</xsl:stylesheet>");
			doc.LoadXml(sb.ToString());
			XmlElement mRoot = (XmlElement)doc.SelectSingleNode("//" + TagName);
			bool b = ToXML(mRoot);
			ToRuntimeXSL = false;
			return doc;
		}

		public override bool FromXML(XmlElement RootElement)
		{
			// The data source child is read first, and the data source is cleared even when the
			// child is absent. A blank name gets a default before the base reads the report items.
			XmlElement xe = XMLHelper.CreateChildElement(RootElement, myDataSourceDocument.XMLName, false);
			myDataSourceDocument.Clear();
			if (xe != null)
				myDataSourceDocument.FromXML(xe);
			if (StringFormatHelper.IsBlankString(myDataSourceDocument.Name))
				myDataSourceDocument.Name = "数据源文档";
			bool b = base.FromXML(RootElement);
			return b;
		}

		public override bool ToXML(XmlElement RootElement)
		{
			ShowPreviewSourceCode = false;
			if (base.ToXML(RootElement))
			{
				// The data source is written as a child only in normal saves; the runtime
				// stylesheet leaves it out.
				if (!ToRuntimeXSL)
				{
					XmlElement cr = XMLHelper.CreateChildElement(RootElement, myDataSourceDocument.XMLName, true);
					myDataSourceDocument.ToXML(cr);
				}
				return true;
			}
			else
				return false;
		}
		public override void Clear()
		{
			base.Clear();
			myDataSourceDocument.Clear();
			myDataSourceDocument.Name = "datasource";
			myDataSourceDocument.Variables.Clear();
			// Page settings are reset to the default printer's page settings in portrait, and the
			// size becomes a square of the minimum width.
			PrinterSettings ps = new PrinterSettings();
			myPages.PageSettings = ps.DefaultPageSettings;
			myPages.Landscape = false;
			Width = MinWidth;
			Height = Width;
			intHeadHeight = 0;
			intTailHeight = 0;
		}

		internal bool ToRuntimeXSL
		{
			get
			{
				// The value is kept in Flag1 of myStyles rather than in a field of this class.
				return myStyles.Flag1;
			}
			set
			{
				myStyles.Flag1 = value;
			}
		}
		/// <summary>
		///定义了根对象的背景色
		/// </summary>
		public override System.Drawing.Color DefaultBackColor
		{
			get
			{
				return System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// 替代方法CreateElement
		/// </summary>
		/// <param name="vTagName"></param>
		/// <returns></returns>
		public override DesignElement CreateElement(string vTagName)
		{
			// Elements come from ElementBuilder by tag; a null result is returned without an owner
			// being set.
			DesignElement de = ElementBuilder.CreateElement(vTagName);
			if (de != null) 
				de.OwnerDocument = this;
			return de;
		}
		#region Methods - overriden by child


		/// <summary>
		/// 判断树型显示的图标号
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public override int GetImageIndex(DesignElement element)
		{
			// Gives the image list index used for the tree and by CustomDraw. The first matching
			// type check wins, so order matters only for types related by inheritance; unmatched
			// types give -1.
			if (element is DesignReportDocument)
				return 0;
			else if (element is DesignReportText)
				return 1;
			else if (element is DesignReportBarcode)
				return 2;
			else if (element is DesignReportImage)
				return 3;
			else if (element is DesignReportLine)
				return 4;
			else if (element is DesignReportFlowLayout)
				return 5;
			else if (element is DesignReportDockLayout)
				return 6;
			else if (element is DesignReportPanel)
				return 7;
			else if (element is DesignReportCheckBox)
				return 8;
			else if (element is DesignReportLabel)
				return 9;
			else if (element is DesignReportPie)
				return 10;
			else if (element is DesignReportPieItem)
				return 11;
			else if (element is DesignReportPieText)
				return 12;
			else if (element is DesignReportTable)
				return 13;
			else if (element is DesignReportTableRow)
				return 14;
			else if (element is DesignReportTableColumn)
				return 15;
			else if (element is DesignReportTableCell)
				return 16;
			else if (element is DesignSubReport)
				return 17;
			else
				return -1;
		}

		/// <summary>
		/// 得到自己的XML标记
		/// </summary>
		public override string TagName
		{
			get
			{
				return "reportdocument";
			}
		}

		/// <summary>
		/// 替代方法LayoutManager
		/// </summary>
		protected override DesignLayoutManager LayoutManager
		{
			get
			{
				// A new dock layout is built on each access. Its height only grows (AutoExtern) in
				// design mode and fits the content exactly (AutoSize) at runtime.
				DesignReportDockLayout vlayout = new DesignReportDockLayout();
				vlayout.OwnerDocument = this;
				vlayout.Parent = this;
				if (DesignMode)
					vlayout.HeightMode = ContainerSizeMode.AutoExtern;
				else
					vlayout.HeightMode = ContainerSizeMode.AutoSize;
				return vlayout;
			}
		}

		/// <summary>
		/// 得到/设置页眉高度
		/// </summary>
		public int HeadHeight
		{
			get
			{
				return intHeadHeight;
			}
			set
			{
				intHeadHeight = value;
			}
		}
		/// <summary>
		/// 得到/设置页脚高度
		/// </summary>
		public int TailHeight
		{
			get
			{
				return intTailHeight;
			}
			set
			{
				intTailHeight = value;
			}
		}

		#endregion
		#region Methods - Render

		/// <summary>
		/// 创建文档读取器
		/// </summary>
		/// <returns></returns>
		public override DesignDocumentReader CreateReader()
		{
			// The reader and writer are linked back to this document so they load into it and save
			// from it.
			DesignReportDocumentReader reader = new DesignReportDocumentReader();
			reader.Document = this;
			return reader;
		}

		/// <summary>
		/// 创建文档写入器
		/// </summary>
		/// <returns></returns>
		public override DesignDocumentWriter CreateWriter()
		{
			DesignReportDocumentWriter writer = new DesignReportDocumentWriter();
			writer.Document = this;
			return writer;
		}
	
		#endregion

	}
}
