/*
 * Implements the abstract root of a design surface: a container that owns the element tree, the
 * current selection, clipboard transfer, XML load and save, and the scrollable virtual control it
 * paints into. Mouse input enters through HandleMouseDown(int,int,...), which builds view-space
 * arguments with CreateMouseEventArgs and then completes a pending element creation begun by
 * BeginCreateElement, pans the view when MouseDragMove is on, or passes the event to the base
 * container. Edits collect dirty areas through AddInvalidateRect, and UpdateView repaints them
 * once no BeginUpdate call is still open. FromXML resets the source index counter and the All
 * cache before loading, then lays out and repaints the bound control.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.Text;

using TalneRia;
using TalvaRia;
using JalroRia;
using PellaZoVBA;
using SelbeNix;

namespace ZenviVio {
#region Event Define
#endregion
	
	///----------------------------------------------------------------------------
    ///
	/// <summary>
	/// 文档类
	/// </summary>
	///
    ///----------------------------------------------------------------------------
	public abstract class DesignDocument: DesignElementContainer
	{
		/// <summary>
		/// Points the script engine, the drag bar and the inherited owner field back at this
		/// instance, so the document is its own owner, and starts at 300 by 300, the same minimum
		/// FixBounds enforces.
		/// </summary>
		public DesignDocument()
		{
			myVBAElement.Engine.OwnerDocument = this;
			myBounds.Size = new Size(300,300);
			myOwnerDocument = this;
			myElementDragBar.OwnerDocument = this;
		}

		#region All & VBA
		private System.EventHandler m_OnCurrentChanged;   //当前索引对象被改变事件
		protected DesignElementList myAllObject = null;   //保存全部对象的引用的内部变量

		/// <summary>
		/// Drops the cached All collection so the next read rebuilds it; FromXML calls this before
		/// loading a new tree.
		/// </summary>
		internal void ResetAll()
		{
			myAllObject = null;
		}

		/// <summary>
		/// Builds the script-visible collection of all elements on first read and caches it until
		/// ResetAll clears it.
		/// </summary>
		public DesignElementList All
		{
			get{
				if (myAllObject == null)
				{
					DesignElementList allelements = AllElements;
					// Keying by ID collapses duplicates: with IDs A, B, A in depth-first order the
					// map holds two entries and A maps to the later element. The collection's
					// order follows Hashtable enumeration, not tree order.
					Hashtable myHashTable = new Hashtable();
					foreach(DesignElement myElement in allelements)
						myHashTable[myElement.ID] = myElement;
					// The engine receives the ID map to build the collection object, and AddRange
					// then fills that object with the same elements.
					myAllObject = (DesignElementList)myVBAElement.Engine.CreateAllObject(myHashTable,typeof(DesignElementList));
					myAllObject.AddRange(myHashTable.Values);
				}
				return myAllObject;
			}
		}

		protected PellaZoVBAElement myVBAElement = new PellaZoVBAElement(); //保存VBA配置属性

		/// <summary>
		/// 设置或获取VBA属性
		/// </summary>
		public PellaZoVBAElement VBAElement
		{
			get{ return myVBAElement; }
			set{ myVBAElement = value; }
		}

		protected bool bolRunningScript=false; //保存是否正在运行脚本

		/// <summary>
		/// RunningScript reads true during the engine call; the view is repainted afterwards so
		/// changes made by the script appear.
		/// </summary>
		public void ExecuteScriptMethod(string MethodName,object obj,object[] parameters)
		{
			bolRunningScript = true;
			myVBAElement.Engine.RunScriptMethod(MethodName,obj,parameters);
			bolRunningScript = false;
			UpdateView();
		}
		#endregion
		
		public bool RunningScript
		{
			get{
				return bolRunningScript;
			}
		}

		/// <summary>
		/// Builds a new list on each read, owned by this document, in depth-first pre-order: each
		/// element is followed by the contents of any container it is.
		/// </summary>
		public DesignElementList AllElements
		{
			get{
				DesignElementList myOut = new DesignElementList();
				myOut.SetOwnerDocument(this);
				InnerGetAllElements(myOut,myItems);
				return myOut;
			}
		}
		/// <summary>
		/// Recursion descends into every nested container, so the call depth equals the nesting
		/// depth of the tree.
		/// </summary>
		protected void InnerGetAllElements(DesignElementList myOut,DesignElementList elements)
		{
			foreach(DesignElement myElement in elements)
			{
				myOut.Add(myElement);
				if(myElement is DesignElementContainer)
					InnerGetAllElements(myOut,((DesignElementContainer)myElement).Items);
			}
		}

		/// <summary>
		/// Selection is scoped to the container holding the current object: a parentless current
		/// object yields a one-item list, a direct child of the document uses the inherited
		/// container selection, and a deeper one asks its own parent. With no current object the
		/// result is null, which CanCopy and Copy treat as nothing to copy.
		/// </summary>
		public override DesignElementList SelectedItems
		{
			get{
				if(myCurrentObject==null)  return null;
				else
				{
					DesignElementList myList = null;
					if(myCurrentObject.Parent==null)
					{
						myList = new DesignElementList();
						myList.Add(myCurrentObject);
					}
					else if(myCurrentObject.Parent==this)
						myList = base.SelectedItems;
					else
						myList = myCurrentObject.Parent.SelectedItems;
					return myList;
				}
			}
		}
		#region 复制，粘贴，剪贴功能的实现
		public bool CanCopy()
		{
			DesignElementList list = SelectedItems;
			return (list!=null) && (list.Count>0);
		}

		/// <summary>
		/// Serializes each selected element under one wrapper root, encodes the XML as UTF-8,
		/// passes the bytes through WeakXORCrypt and puts them on the clipboard as Base64 text.
		/// Returns false without touching the clipboard when nothing is selected.
		/// </summary>
		public bool Copy()
		{
			DesignElementList list = SelectedItems;
			if (list==null || list.Count == 0)
				return false;

			XmlDocument myDoc = new XmlDocument();
			// This root name is the marker CanPaste and Paste check before accepting clipboard
			// text.
			myDoc.AppendChild(myDoc.CreateElement("xdesignclipboarddata"));
			foreach(DesignElement element in list)
				element.SupToXML(myDoc.DocumentElement);

			string xmlText = myDoc.DocumentElement.OuterXml;
			byte[] bufs = Encoding.UTF8.GetBytes(xmlText);
			SelbeNix.WeakXORCrypt crypt = new SelbeNix.WeakXORCrypt();
			// Key and RoundStep must match the values in CanPaste and Paste, or the pasted bytes
			// will not decode back to the same XML.
			crypt.Key = 123;
			crypt.RoundStep = 2;
			crypt.Encrypt(bufs);

			ClipboardHelper.SetText(Convert.ToBase64String(bufs));

			return true;
		}

		/// <summary>
		/// Runs the same decoding steps as Paste without inserting anything; any failure, such as
		/// clipboard text that is not Base64 or does not parse as XML, is caught and reported as
		/// false.
		/// </summary>
		public bool CanPaste()
		{
			try{
				string xmlText = ClipboardHelper.GetText();
				if (xmlText == null)
					return false;

				byte[] bufs = Convert.FromBase64String(xmlText);

				SelbeNix.WeakXORCrypt crypt = new SelbeNix.WeakXORCrypt();
				crypt.Key = 123;
				crypt.RoundStep = 2;
				crypt.Decrypt(bufs);

				xmlText = Encoding.UTF8.GetString(bufs);

				XmlDocument myDoc = new XmlDocument();
				// External resources referenced by the clipboard XML are not resolved during
				// parsing.
				myDoc.XmlResolver = null;
				myDoc.LoadXml(xmlText);
				return (myDoc.DocumentElement.Name == "xdesignclipboarddata");
			}catch{}
			return false;
		}

		/// <summary>
		/// Deletion happens only after a successful Copy, so an empty selection leaves the document
		/// untouched and returns null.
		/// </summary>
		public DesignElementList Cut()
		{
			if (Copy())
				return DeleteSelection();
			return null;
		}

		/// <summary>
		/// Decoding matches CanPaste but has no try block, so clipboard text that is not Base64 or
		/// not XML raises an exception from here.
		/// </summary>
		public bool Paste()
		{
			string xmlText = ClipboardHelper.GetText();
			if (xmlText == null)
				return false;

			byte[] bufs = Convert.FromBase64String(xmlText);

			SelbeNix.WeakXORCrypt crypt = new SelbeNix.WeakXORCrypt();
			crypt.Key = 123;
			crypt.RoundStep = 2;
			crypt.Decrypt(bufs);

			xmlText = Encoding.UTF8.GetString(bufs);

			XmlDocument myDoc = new XmlDocument();
			myDoc.XmlResolver = null;
			myDoc.LoadXml(xmlText);

			if(myDoc.DocumentElement.Name!="xdesignclipboarddata")
				return false;

			// Target container: the current object if it is a container, otherwise its parent,
			// otherwise the document itself.
			DesignElementContainer myParent = myCurrentObject as DesignElementContainer;
			if(myParent==null)
			{
				if(myCurrentObject!=null && myCurrentObject.Parent!=null)
					myParent = myCurrentObject.Parent;
				else
					myParent = this;
			}
			// A locked target refuses the paste before any elements are built.
			if(myParent.Lock) return false;

			DesignElementList items = new DesignElementList();
			// Elements are built into a separate list first and join the container's Items only
			// after they have been repositioned.
			myParent.InnerAppendChildFromXML(myDoc.DocumentElement,items);

			if (items.Count==0) return false;

			// Pasted elements are shifted so the union of their bounds starts at the container
			// origin while their spacing is kept: bounds at (50,40) and (80,100) have union left
			// 50 and top 40, and move to (0,0) and (30,60).
			System.Drawing.Rectangle myRect = items.Bounds;
			System.Drawing.Rectangle r;
			foreach(DesignElement element in items)
			{
				r = element.Bounds;
				r.Offset(-myRect.Left,-myRect.Top);
				element.Bounds = r;
				// Text lines and layouts are measured here, as a loaded element is.
				element.RefreshSize();
			}
			myParent.Items.AddRange(items);
			// Marks the document changed and repaints the target container.
			Modified = true;
			myParent.Invalidate();
			UpdateView();

			return true;
		}
		#endregion
		#region 删除功能的实现

		/// <summary>
		/// 实现删除功能，完成事件通知，刷新等工作
		/// </summary>
		public DesignElementList DeleteSelection()
		{
			bool bolRemoved = false;
			// When the current object is a container with a parent, the search runs in that parent
			// so the container itself can be removed; a parentless container searches its own
			// items. A non-container current object uses its parent, and with neither the document
			// is searched.
			DesignElementContainer myParent = myCurrentObject as DesignElementContainer;
			if(myParent==null)
			{
				if(myCurrentObject!=null && myCurrentObject.Parent!=null)
					myParent = myCurrentObject.Parent;
				else
					myParent = this;
			}
			else
			{
				DesignElementContainer myPaeentParent = myParent.Parent;
				if(myPaeentParent!=null)
					myParent = myPaeentParent;
			}
			if(myParent.Lock) return null;

			DesignElementList myOut = new DesignElementList();
			// Walking from the end keeps the remaining indexes valid while RemoveAt shifts later
			// items down; the returned list holds the removed items in reverse of their container
			// order.
			for(int i=myParent.Items.Count-1;i>=0;i--)
				if(myParent.Items[i].Selected)
				{
					myOut.Add(myParent.Items[i]);
					myParent.Items.RemoveAt(i);
					bolRemoved = true;
				}
			// Modified changes only when something was removed, while the container is repainted
			// whenever the lock check passes.
			if (bolRemoved) Modified = true;
			myParent.Invalidate();
			return myOut;
		}
		#endregion
		#region 释放资源
		/// <summary>
		/// Disposes the inherited container state first, then stops any running script and closes
		/// the engine.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			myVBAElement.Engine.StopScript();
			myVBAElement.Engine.Close();
		}
		#endregion

		#region Document Flags
		protected TalneRia.Int32Styles myStyles = new TalneRia.Int32Styles();   //保存文档特征（以二进制按位存放的整型字段）

		public TalneRia.Int32Styles Styles
		{
			get{ return myStyles; }
		}
		/// <summary>
		/// SetStyle and GetStyle work on the same bit store as the named flag properties below,
		/// with MaskFlag selecting the bits.
		/// </summary>
		public void SetStyle(int MaskFlag,bool bolSet)
		{
			myStyles.SetStyle(MaskFlag,bolSet);
		}
		public bool GetStyle(int MaskFlag)
		{
			return myStyles.GetStyle(MaskFlag);
		}

		/// <summary>
		/// 设置及读取标志位
		/// </summary>
		public bool ForXSLTFlag
		{
			// Each named flag reads and writes its own FlagNN member of the shared Styles store.
			get{ return myStyles.Flag29; }
			set{ myStyles.Flag29=value; }
		}
		/// <summary>
		/// 设置及读取标志位
		/// </summary>
		public bool AlignPositionToGrid
		{
			get{ return myStyles.Flag28; }
			set{ myStyles.Flag28=value; }
		}
		/// <summary>
		/// 设置及读取标志位
		/// </summary>
		public bool AlignSizeToGrid
		{
			get{ return myStyles.Flag27; }
			set{ myStyles.Flag27=value; }
		}
		/// <summary>
		/// 设置及读取标志位
		/// </summary>
		public bool ShowPreviewSourceCode
		{
			get{ return myStyles.Flag26; }
			set{ myStyles.Flag26=value; }
		}
		#endregion
		#region 普通属性

		protected bool bolFastLoad = false; //保存是否使用快速加载

		/// <summary>
		/// 读取快速加载配置
		/// </summary>
		public bool FastLoad
		{
			get{ return bolFastLoad; }
		}

		/// <summary>
		/// The base version returns the text unchanged; subclasses can override it to map an
		/// element's text for runtime display.
		/// </summary>
		public virtual string ToRuntimeText(DesignElement element,string text)
		{
			return text;
		}

		protected JalroRia.XImageList myImageList = null; //保存图象列表

		/// <summary>
		/// 设置或获取图象列表
		/// </summary>
		public XImageList ImageList
		{
			get{ return myImageList; }
			set{ myImageList = value; }
		}

		/// <summary>
		/// -1 means the element has no image in ImageList; subclasses override this to choose one.
		/// </summary>
		public virtual int GetImageIndex(DesignElement element)
		{
			return -1;
		}

		protected Font myDefaultFont = Control.DefaultFont;   //保存文档内显示的默认的字体

		/// <summary>
		/// 设置或获取文档内显示的默认的字体
		/// </summary>
		public Font DefaultFont
		{
			get{ return myDefaultFont; }
			set{ myDefaultFont = value; }
		}

		/// <summary>
		/// Serves as the default for the backcolor property in both LoadProperties and
		/// SaveProperties, so an override changes both the fallback when loading and the value
		/// compared against when saving.
		/// </summary>
		public virtual Color DefaultBackColor
		{
			get{ return Color.FromArgb(255,58,110,165); }
		}
			
		protected string strDesc = null;  //保存文档描述信息

		/// <summary>
		/// 设置或获取文档描述信息
		/// </summary>
		public string Desc
		{
			get{ return strDesc; }
			set{ strDesc = value; }
		}

		protected string strName = null;  //保存文档名字

		/// <summary>
		/// 设置或获取文档名字
		/// </summary>
		public string Name
		{
			get{ return strName; }
			set{ strName = value; }
		}

		protected ViewScale myViewScale = new ViewScale();   //保存视图比例

		/// <summary>
		/// 设置或获取视图比例
		/// </summary>
		public ViewScale ViewScale
		{
			get{ return myViewScale; }
			set{ myViewScale = value; }
		}

		protected MouseDragInfo myMouseDragMoveInfo = null;  //保存鼠标活动范围信息（内部变量）

		/// <summary>
		/// 指示鼠标是否允许移动视图
		/// </summary>
		public bool MouseDragMove
		{
			// Panning mode is represented by a non-null drag-info object; turning it on resets the
			// cursor and cancels any pending element creation, and turning it off drops the drag
			// state.
			get{ return !(myMouseDragMoveInfo == null); }
			set{
				myMouseDragMoveInfo = value?new MouseDragInfo():null;
				if (value)
				{
					myControl.Cursor = Cursors.Default;
					myCreatingInfo = null;
				}
			}
		}

		protected bool bolDesignMode = true;   //保存是否处于设计模式

		/// <summary>
		/// 是否处于设计模式
		/// </summary>
		public override bool DesignMode
		{
			get{ return bolDesignMode; }
			set{ bolDesignMode = value; }
		}

		protected bool bolRuntime = false;    //保存是否处于运行时模式

		/// <summary>
		/// 指示是否处于运行时模式
		/// </summary>
		public bool Runtime
		{
			get{ return bolRuntime; }
			set{ bolRuntime = value; }
		}

		protected bool bolLabelEdit = true;   //指示是否允许编辑对象的标题

		/// <summary>
		/// 指示是否允许编辑对象的标题
		/// </summary>
		public bool LabelEdit
		{
			get{ return bolLabelEdit; }
			set{ bolLabelEdit = value; }
		}
		#endregion
		#region 文档版本说明
		protected string strStandVersion = "1.0";  //保存标准版本

		/// <summary>
		/// 设置或获取标准版本
		/// </summary>
		public string StandVersion
		{
			get{ return strStandVersion; }
			set{ strStandVersion = value; }
		}

		protected string strVersion=null;  //保存当前版本

		/// <summary>
		/// 设置或获取当前版本
		/// </summary>
		public string Version
		{
			get{ return strVersion; }
			set{ strVersion = value; }
		}

		protected string strTitle=null;   //文档标题

		/// <summary>
		/// 设置或获取文档标题
		/// </summary>
		public string Title
		{
			get{ return strTitle; }
			// Unlike the other text properties, setting Title marks the document modified and
			// raises a change notification for the document itself.
			set{ strTitle=value;Modified = true;RaiseChangeElement(this);}
		}
		#endregion
		#region 属性工作时间存储及读取
		public System.Drawing.Rectangle myInvalidateRect = Rectangle.Empty;   //保存将要刷新区域（供优化刷新更新用）
		protected bool bolModified = false;   //指示文档是否被修改

		/// <summary>
		/// 设置或获取文档被修改标志
		/// </summary>
		public bool Modified
		{
			get{ return bolModified; }
			set{ bolModified = value; }
		}

        /// <summary>
        /// 对象改变后会被调用
        /// </summary>
		private OnChangeDelegate m_OnChange = null;
		/// <summary>
		/// Handlers receive the document, the element and a code: 0 from RaiseAddEvent, 1 from
		/// RaiseChangeElement, 2 from RaiseDeleteElement.
		/// </summary>
		public event OnChangeDelegate OnChange
		{
			add{ m_OnChange += value; }
			remove{ m_OnChange -= value; }
		}
		/// <summary>
		/// Unlike the other two raisers, this one also forwards a null element, as HandleMouseDown
		/// does after each creation attempt; all three set Modified even with no handlers.
		/// </summary>
		public void RaiseAddEvent(DesignElement e)
		{
			Modified = true;
			if (m_OnChange!=null)
				m_OnChange(this,e,0);
		}
		public void RaiseChangeElement(DesignElement e)
		{
			Modified = true;
            if (m_OnChange != null && e != null)
				m_OnChange(this,e,1);
		}
		public void RaiseDeleteElement(DesignElement e)
		{
			Modified = true;
			if (m_OnChange!=null && e!=null)
				m_OnChange(this,e,2);
		}
		#endregion
		
		/// <summary>
		/// Resets the source index counter before the inherited clear, so numbering restarts at 0
		/// for new elements.
		/// </summary>
		public override void Clear()
		{
			ClearSourceIndexCount();
			base.Clear();
		}
		#region 源序号统计
		/// <summary>
		/// Returns the counter and then increments it, so successive calls after a reset give 0, 1,
		/// 2 and so on.
		/// </summary>
		internal int CreateSourceIndex()
		{
			return intSourceIndexCount++;
		}
		/// <summary>
		/// With the counter at 3, loading index 7 raises it to 8, and a later index 5 leaves it at
		/// 8.
		/// </summary>
		internal void FixSourceIndex(int vValue)
		{
			// Loaded indexes only raise the counter, to one past the loaded value, so the next
			// CreateSourceIndex never returns an index already loaded.
			if(intSourceIndexCount <= vValue)
				intSourceIndexCount = vValue + 1;
		}
		protected void ClearSourceIndexCount()
		{
			intSourceIndexCount = 0;
		}
		#endregion
		#region 文件读写
		protected int intSourceIndexCount = 0;
		protected string strFileName = null;
		protected string strFileExtention = null;
		/// <summary>
		/// This flag is copied into each package created by CreateXMLPropertyPackage as its
		/// CompressSave setting.
		/// </summary>
		protected bool bolCompressXMLProperty=true;
		protected string strItemsXMLName="Items";
		
        /// <summary>
        /// Subclasses can return their own reader or writer here; Load and Save call these and
        /// assign Document again.
        /// </summary>
        public virtual DesignDocumentReader CreateReader() {
            DesignDocumentReader vReader = new DesignDocumentReader();
            vReader.Document = this;
            return vReader;
        }

        public virtual DesignDocumentWriter CreateWriter() {
            DesignDocumentWriter vReader = new DesignDocumentWriter();
            vReader.Document = this;
            return vReader;
        }

		/// <summary>
		/// Load and Save leave all file handling to the reader or writer and return its result.
		/// </summary>
		public virtual bool Load(string vFileName)
		{
			DesignDocumentReader myReader = CreateReader();
			myReader.Document = this;
			return myReader.Load(vFileName);
		}

		public virtual bool Save(string vFileName)
		{
			DesignDocumentWriter myWriter = CreateWriter();
			myWriter.Document = this;
			return myWriter.Save(vFileName);
		}
		/// <summary>
		/// 设置或读取当前文件名
		/// </summary>
		public string FileName
		{
			get{ return strFileName; }
			// Setting the name also recomputes the extension that Fileextention reports.
			set{
				   strFileName = value;
				   strFileExtention = FileHelper.GetExtension(value);
			   }
		}
		/// <summary>
		/// 设置或读取当前文件类型
		/// </summary>
		public string Fileextention
		{
			get{ return strFileExtention; }
		}

		/// <summary>
		/// 压缩XML属性标志（压缩存储为HEX字符串）
		/// </summary>
		public bool CompressXMLProperty
		{
			get{ return bolCompressXMLProperty; }
			set{ bolCompressXMLProperty = value; }
		}
		/// <summary>
		/// The second constructor argument is true only while loading a document whose root had no
		/// version attribute or an empty one; saving and versioned loads pass false.
		/// </summary>
		public virtual XMLPropertyPackage CreateXMLPropertyPackage(XmlElement myElement)
		{
            bool bolStyle=false;
            if (bolLoading)
                bolStyle = (strVersion == null || strVersion.Length == 0);
            XMLPropertyPackage myPackage =
                new XMLPropertyPackage(myElement, bolStyle);
            myPackage.CompressSave = bolCompressXMLProperty;
            return myPackage;
		}

		/// <summary>
		/// Only properties the package marks as modified are applied, so absent keys keep their
		/// current values; when the package comes from the UI a change notification follows, which
		/// also sets Modified.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			ReadBounds(Loader);
			if (Loader.HasModified("desc")) strDesc=Loader.GetString("desc");
			if (Loader.HasModified("name")) strName=Loader.GetString("name");
			if (Loader.HasModified("title")) strTitle=Loader.GetString("title");
			if (Loader.HasModified("backcolor")) myBorder.BackColor=Loader.GetColor("backcolor",DefaultBackColor);
			if(Loader.FromUI) RaiseChangeElement(this);

			return true;
		}

		/// <summary>
		/// For the UI the package also receives the file name, or a placeholder text when unsaved,
		/// and a formatted size when the file exists on disk; ordinary saves get only the bounds
		/// and the four document properties.
		/// </summary>
		public override bool SaveProperties(IPropertyPackage Saver)
		{
			if (Saver.FromUI)
			{
				if (strFileName!=null && File.Exists(strFileName))
				{
					FileInfo myFileInfo=new FileInfo(strFileName);
					Saver.SetString("filesize",FileHelper.FormatFileSize((int)myFileInfo.Length));
				}
				Saver.SetString("filename",strFileName==null?"未保存到文件":strFileName);
			}
			WriteBounds(Saver);

			Saver.SetString("desc",strDesc);
			Saver.SetString("name",strName);
			Saver.SetString("title",strTitle);
			Saver.SetColor("backcolor",myBorder.BackColor,DefaultBackColor);
			return true;
		}
		public string ItemsXMLName
		{
			get{ return strItemsXMLName; }
			set{ strItemsXMLName = value; }
		}
		/// <summary>
		/// FileName and Modified are set before FromXML runs on the parsed root.
		/// </summary>
		public virtual bool FromXMLFile(string strURL)
		{
			XmlDocument myDoc2=new XmlDocument();
			myDoc2.XmlResolver = null;
			myDoc2.Load(strURL);
			FileName=strURL;
			Modified=false;
			return FromXML(myDoc2.DocumentElement);
		}
		/// <summary>
		/// The root element takes the document's TagName; Modified is cleared and the file name
		/// stored after the save call returns.
		/// </summary>
		public virtual bool ToXMLFile(string strURL)
		{
			XmlDocument myDoc2=new XmlDocument();
			myDoc2.AppendChild(myDoc2.CreateElement(TagName));
			ToXML(myDoc2.DocumentElement);
			myDoc2.Save(strURL);
			Modified=false;
			strFileName=strURL;
			return true;
		}
		/// <summary>
		/// Replaces any existing root of the given XML document rather than appending a second one.
		/// </summary>
		public virtual bool ToXMLDocument(XmlDocument myDoc)
		{
			if (myDoc.DocumentElement!=null) myDoc.RemoveChild(myDoc.DocumentElement);
			myDoc.AppendChild(myDoc.CreateElement(TagName));
			return ToXML(myDoc.DocumentElement);
		}
		/// <summary>
		/// Stamps the standard version into the version field and the root attribute before the
		/// inherited writer emits the content, so a saved file carries the version.
		/// </summary>
		public override bool ToXML(XmlElement RootElement)
		{
			strVersion=strStandVersion;
			RootElement.SetAttribute("version",strVersion);
			if (base.ToXML(RootElement))
				return true;
			return false;
		}
		public virtual void AfterWriteXMLProperty(XmlElement myElement,DesignElement element)
		{
		}
		/// <summary>
		/// Sets the loading flag first so property packages created during the inherited load see
		/// the file's version, and forces a preview refresh. After a successful load the flag is
		/// cleared before AfterLoad; if a real control is bound, sizes are measured with its
		/// Graphics, bounds grow to fit the content and the control repaints. On failure the flag
		/// is reset and false returned.
		/// </summary>
		public override bool FromXML(XmlElement RootElement)
		{
			bolLoading = true;
			bolPreviewInvalidate = true;
			ClearSourceIndexCount();
			ResetAll();
			// GetAttribute returns an empty string when the attribute is missing, which
			// CreateXMLPropertyPackage treats as an unversioned file.
			strVersion=RootElement.GetAttribute("version");
			if (base.FromXML(RootElement))
			{
                bolLoading = false;
                AfterLoad();
				if (myControl.HasBindControl)
					using (Graphics myGraphics = myControl.CreateGraphics())
					{
						RefreshSize(myGraphics);
						FixBounds(false);
						myControl.Refresh();
					}
				return true;
			}
			else {
            bolLoading = false;
            return false;
            }
		}
		/// <summary>
		/// True while FromXML's inherited load runs; CreateXMLPropertyPackage reads it.
		/// </summary>
		bool bolLoading = false;
		public bool Loading
		{
			get{ return bolLoading; }
		}
		#endregion
		#region 元素创建及加载
		/// <summary>
		/// Cross while an element creation is pending, otherwise the default cursor;
		/// CreateMouseEventArgs copies this into the event arguments as the starting cursor.
		/// </summary>
		public virtual Cursor DefaultCursor
		{
			get{
				if (myCreatingInfo == null)
					return Cursors.Default;
				return Cursors.Cross;
			}
		}
		#region CreatingInfo
		private CreateElementInfo myCreatingInfo = null;  //保存元素创建信息（内部变量）
		/// <summary>
		/// Pending creation state: the tag to create, an optional fixed container and the
		/// rubber-band shape used while picking points. A null Container makes HandleMouseDown pick
		/// the container under the mouse.
		/// </summary>
		private class CreateElementInfo
		{
			public string TagName = null;
			public DesignElementContainer Container = null;
			public Windows32.ReversibleShapeStyle DrawStyle = Windows32.ReversibleShapeStyle.Rectangle;
		}
		#endregion
		/// <summary>
		/// Factory delegate used by CreateElement; with no handler, or when it returns null, no
		/// element is created.
		/// </summary>
		public CreateElementDelegate CreateElementHandler = null;

		/// <summary>
		/// An element the handler returns gets this document as owner before being handed back.
		/// </summary>
		public virtual DesignElement CreateElement(string vTagName){
            if (CreateElementHandler != null) {
                DesignElement v = CreateElementHandler.Invoke(vTagName);
                if (v != null){
                    v.OwnerDocument=this;
                    return v;
                }                
            }
			return null;
		}

		/// <summary>
		/// Same as BeginCreateElement with a line rubber band, so the two picked points become the
		/// end points of a DesignLineElement.
		/// </summary>
		public virtual void BeginCreateLineElement(string vTagName,DesignElementContainer vContainer)
		{
			BeginCreateElement(vTagName,vContainer,Windows32.ReversibleShapeStyle.Line);
		}
		/// <summary>
		/// Each overload replaces any pending creation; a null tag still arms creation but leaves
		/// the cursor unchanged.
		/// </summary>
		public virtual void BeginCreateElement(string vTagName,DesignElementContainer vContainer,Windows32.ReversibleShapeStyle vDrawStyle)
		{
			myCreatingInfo = new CreateElementInfo();
			myCreatingInfo.TagName = vTagName;
			myCreatingInfo.Container = vContainer;
			myCreatingInfo.DrawStyle = vDrawStyle;
			if(vTagName != null)
				myControl.Cursor = Cursors.Cross;
		}
		public virtual void BeginCreateElement(string vTagName,DesignElementContainer vContainer)
		{
			myCreatingInfo = new CreateElementInfo();
			myCreatingInfo.TagName = vTagName;
			myCreatingInfo.Container = vContainer;
			if(vTagName != null)
				myControl.Cursor = Cursors.Cross;
		}
		/// <summary>
		/// With no container the target is found under the mouse at the next press, and the draw
		/// style stays Rectangle.
		/// </summary>
		public virtual void BeginCreateElement(string vTagName)
		{
			myCreatingInfo = new CreateElementInfo();
			myCreatingInfo.TagName = vTagName;
			if(vTagName != null)
				myControl.Cursor = Cursors.Cross;
		}

		/// <summary>
		/// Cancels a pending creation without changing the cursor.
		/// </summary>
		public virtual void EndCreateElement()
		{
			myCreatingInfo = null;
		}
		#endregion
		#region Invalidate & Refresh
		#region Update & AimUpdate
		/// <summary>
		/// Nesting depth of BeginUpdate calls; UpdateView does nothing while it is above zero.
		/// </summary>
		int intUpdateLevel=0;
		public void BeginUpdate()
		{
			intUpdateLevel++;
		}

		/// <summary>
		/// The level is clamped at zero so an extra EndUpdate does not leave it negative. Begin,
		/// Begin, End leaves level 1 with no repaint; the second End reaches 0 and repaints what
		/// accumulated meanwhile.
		/// </summary>
		public void EndUpdate()
		{
			intUpdateLevel--;
			if (intUpdateLevel<=0)
			{
				intUpdateLevel = 0;
				UpdateView();
			}
		}
		#endregion
		#region FixBounds,RefreshSize,SetBounds
		internal bool InvalidateForBorder=false;
		public virtual void ElementLocationChange(DesignElement element)
		{
		}
		private void ScrollToView()
		{
		}
		/// <summary>
		/// Converts the element's absolute bounds into scaled view coordinates and returns the
		/// control's answer to scrolling them into view.
		/// </summary>
		internal bool ScrollToView(DesignElement e)
		{
			Rectangle r = e.AbsBounds;
			r = myViewScale.Transform(r);
			return myControl.ScrollToView(r);
		}
		#endregion
		#region InvalidateElement
		/// <summary>
		/// Marks the element's area dirty, and the drag bar's area as well when the bar is enabled.
		/// </summary>
		public void InvalidateElement(DesignElement e)
		{
			AddInvalidateRect(e.AbsBounds);
			if (myElementDragBar.Enable) AddInvalidateRect(myElementDragBar.Bounds);
		}

		/// <summary>
		/// Grows the dirty area to its union with the new rectangle, then adds 2 to its width and
		/// height on every call; empty rectangles are ignored. Adding (10,10,20,20) to an empty
		/// area gives (10,10,22,22), and adding it again gives (10,10,24,24).
		/// </summary>
		public void AddInvalidateRect(System.Drawing.Rectangle myRect)
		{
			if (myRect.IsEmpty) return;
			if(myInvalidateRect.IsEmpty)
				myInvalidateRect = myRect;
			else
				myInvalidateRect = Rectangle.Union(myInvalidateRect,myRect);
			myInvalidateRect.Width+=2;
			myInvalidateRect.Height+=2;
		}
		public void ClearInvalidateRect()
		{
			myInvalidateRect = Rectangle.Empty;
		}
		public void AddInvalidateRect(int x,int y,int width,int height)
		{
			AddInvalidateRect(new Rectangle(x,y,width,height));
		}
		#endregion
		#region UpdateView
		public void UpdateView()
		{
			UpdateView(true);
		}
        public static EventHandler OnUpdateView = null;
		/// <summary>
		/// Repaints only when something is dirty and no BeginUpdate is open: the document-space
		/// area is scaled, shifted by the scroll position into client coordinates, invalidated and
		/// painted at once with Update, and then cleared.
		/// </summary>
		public void UpdateView(bool ChangePreviewInvalidate)
		{
			if (!myInvalidateRect.IsEmpty && intUpdateLevel<=0)
			{
				Rectangle r = myViewScale.Transform(myInvalidateRect);
				r.Offset(myControl.AutoScrollPosition);
				myControl.Invalidate(r);
				myControl.Update();

				if (ChangePreviewInvalidate)
				{
					//增加预览刷新动态转换规则
					double fMaxArea = (double)Width * (double)Height;
					double fRefreshArea = (double)myInvalidateRect.Width * (double)myInvalidateRect.Height;

					if (fRefreshArea/fMaxArea*100 > intPreviewInvalidateRate)
						bolPreviewInvalidate = true;
				}
				myInvalidateRect = Rectangle.Empty;
			}
		}

		protected int intPreviewInvalidateRate = 30;   //保存设计的预览刷新率

		/// <summary>
		/// 设置或获取设计的预览刷新率
		/// </summary>
		public int PreviewInvalidateRate
		{
			get{ return intPreviewInvalidateRate; }
			set{ intPreviewInvalidateRate = value; }
		}

		protected bool bolPreviewInvalidate = false;   //指示是否需要强制刷新预览

		/// <summary>
		/// 设置或获取强制刷新预览标志
		/// </summary>
		public bool PreviewInvalidate
		{
			get{ return bolPreviewInvalidate; }
			set{ bolPreviewInvalidate = value; }
		}
		#endregion
		#endregion
		#region Current
		protected DesignElement myCurrentObject = null;   //保存当前选中项
		internal void InnerSetMouseCursor(System.Windows.Forms.Cursor c)
		{
			myControl.Cursor = c;
		}
		public event System.EventHandler OnCurrentChanged
		{
			add{ m_OnCurrentChanged += value; }
			remove{ m_OnCurrentChanged -= value; }
		}
		public DesignElement CurrentObject
		{
			get{ return myCurrentObject; }
		}
		/// <summary>
		/// The current object when it is a container, otherwise its parent; null when nothing is
		/// current.
		/// </summary>
		public DesignElementContainer CurrentContainer
		{
			get{
				if(myCurrentObject==null) return null;
				else if(myCurrentObject is DesignElementContainer)
					return (DesignElementContainer)myCurrentObject;
				else
					return myCurrentObject.Parent;
			}
		}
		/// <summary>
		/// 获取当前选中项对应某个类型的最近祖先
		/// </summary>
		/// <param name="t">需要寻找的类型</param>
		/// <returns>结果</returns>
		public DesignElement GetCurrentElementByType(System.Type t) {
			// Walks up the parent chain starting at the current object itself and stops at the
			// first element whose type equals t or derives from it; reaching the top returns null.
			// An interface type never matches, since neither test covers interface implementation.
			for (DesignElement res = myCurrentObject; ; res = res.Parent)
				if (res == null || res.GetType().Equals(t) || res.GetType().IsSubclassOf(t))
					return res;
		}
		/// <summary>
		/// Sets the current object and raises OnCurrentChanged without the selection, scrolling and
		/// repaint work of SetCurrentObject; null is accepted.
		/// </summary>
		public void DirectSetCurrentObject(DesignElement obj)
		{
			myCurrentObject = obj;
			if(m_OnCurrentChanged!=null)
				m_OnCurrentChanged(myCurrentObject,null);
		}
		/// <summary>
		/// Returns false for null or when obj is already current, changing nothing. Otherwise it
		/// moves the HasSelection marks from the old object's ancestor chain to the new one, clears
		/// the old parent's selection where needed, scrolls the new object into view, marks it
		/// selected, notifies both objects and repaints before raising OnCurrentChanged.
		/// </summary>
		public bool SetCurrentObject(DesignElement obj)
		{
			if( obj == null) return false;
			DesignElementContainer myOldParent = obj.Parent;
			if (myCurrentObject!=obj)
			{
				DesignElementContainer myOldContainer=null;
				DesignElementContainer myNewContainer=null;
				if(myCurrentObject!=null)
				{
					DesignElementList OldList = myCurrentObject.GetParentList();
					DesignElementList NewList = obj.GetParentList();

					// After the reversal, the first index at which the two lists differ gives the
					// pair of containers, one from each chain, that are repainted below.
					OldList.Reverse();
					NewList.Reverse();
					
					// Clearing the old chain before marking the new one leaves ancestors shared by
					// both chains marked.
					foreach(DesignElementContainer container in OldList)
						container.HasSelection = false;
					foreach(DesignElementContainer container in NewList)
						container.HasSelection = true;
					
					for(int i=0;i<OldList.Count && i<NewList.Count;i++)
						if (OldList[i]!=NewList[i])
						{
							myOldContainer = (DesignElementContainer)OldList[i];
							myNewContainer = (DesignElementContainer)NewList[i];
							break;
						}
					DesignElementContainer myParent = myCurrentObject.Parent;
					if(myParent!=null)
						if(myParent != obj.Parent || !myParent.MultiSelect)
							myParent.ClearSelection();
					myCurrentObject.Invalidate();
				}
				DesignElement oldCurrentObject = myCurrentObject;
				myCurrentObject = obj;
				if(myCurrentObject != this)
					if(myCurrentObject.ScrollToView())
						InvalidateForBorder = false;
					else
						InvalidateForBorder = true;
				InvalidateForBorder = false;

				obj.Selected = true;
				obj.Invalidate();
				if (oldCurrentObject!=null) oldCurrentObject.SelectStateChanged();
				obj.SelectStateChanged();

				if (myOldContainer!=null) myOldContainer.Invalidate();
				if (myNewContainer!=null) myNewContainer.Invalidate();
				// Passing false repaints without letting this area count toward a forced preview
				// refresh.
				UpdateView(false);

				if(m_OnCurrentChanged!=null)
					m_OnCurrentChanged(myCurrentObject,null);
				return true;
			}
			else
				return false;
		}
		#endregion
		#region VirtualControl
		/// <summary>
		/// Scrollable wrapper around the host window control; cursor, scrolling, child edit boxes
		/// and painting go through it, and HasBindControl tells whether a real control is attached.
		/// </summary>
		protected JalroRia.ScrollableVirtualControlBase myControl = new JalroRia.ScrollableVirtualControlBase();
		public System.Windows.Forms.ScrollableControl BindControl
		{
			get{ return myControl.BindControl; }
			set{ myControl.BindControl=value; }
		}
		public JalroRia.ScrollableVirtualControlBase VirtualControl
		{
			get{ return myControl; }
            set
            {
                myControl = value;
            }
		}
		#endregion
		#region ElementDragBar
		/// <summary>
		/// The drag bar gets this document as owner in the constructor, takes mouse presses before
		/// the element tree and is painted last in RefreshView.
		/// </summary>
		private ElementDragBar myElementDragBar = new ElementDragBar();
		#endregion

		/// <summary>
		/// Without a bound control this falls back to a Graphics for the desktop window.
		/// </summary>
		public virtual Graphics CreateGraphics()
        {
			if ( myControl.BindControl != null)
				return myControl.BindControl.CreateGraphics();
			return	Graphics.FromHwnd(new IntPtr(Windows32.User32.GetDesktopWindow()));
		}
		public Windows32.MouseCapturer CreateMouseCapturer()
		{
			Windows32.MouseCapturer myCapturer = new Windows32.MouseCapturer();
			return myCapturer;
		}

		public override bool BoundsLimited
		{
			get{ return false; }
		}

		/// <summary>
		/// Returns a new layout object on each read.
		/// </summary>
		protected override DesignLayoutManager LayoutManager
		{
			get{ return new DesignDocumentLayout();}
		}

		#region teisted method
		/// <summary>
		/// Grows the document to fit its content with a 20 pixel margin and never below 300 by 300;
		/// with ReSize the size is set to fit the content exactly, which can also shrink it.
		/// Content reaching (450,280) with ReSize gives 470 by 300. The scroll area is the scaled
		/// right and bottom edges plus 20, and when it changes the union of old and new bounds is
		/// marked dirty.
		/// </summary>
		public virtual void FixBounds(bool ReSize)
		{ 
			Rectangle myRect2 = GetContentBounds(false);
			Rectangle myRect = myBounds;

			if (myBounds.Width < myRect2.Right+2)
				myBounds.Width = myRect2.Right+20;
			if (myBounds.Height < myRect2.Bottom+20)
				myBounds.Height = myRect2.Bottom+20;
			if (ReSize)
			{
				myBounds.Width = myRect2.Right+20;
				myBounds.Height = myRect2.Bottom+20;
			}
			if(myBounds.Width<300)
				myBounds.Width=300;
			if(myBounds.Height<300)
				myBounds.Height=300;
			Size mySize=new Size(myBounds.Right +20,myBounds.Bottom +20);
			mySize = myViewScale.Transform(mySize);
			if(myControl != null)
				if(!myControl.AutoScrollMinSize.Equals(mySize))
				{
					myControl.AutoScrollMinSize = mySize;
					AddInvalidateRect(Rectangle.Union(myBounds,myRect));
				}
		}

		/// <summary>
		/// Coordinates are shifted by the client offset before the inherited hit test.
		/// </summary>
		public override DesignElement GetElementByPos(int x, int y, bool Deep)
		{
			DesignElement myE = base.GetElementByPos(x-ClientLeft,y-ClientTop,Deep);
			return myE;
		}

        /// <summary>
        /// Hides the inherited method with one that returns a new list of every element hit, using
        /// the same client-offset shift.
        /// </summary>
        public new DesignElementList GetElementsByPos(int x, int y, bool Deep) {
            DesignElementList myOut = new DesignElementList();
            base.GetElementsByPos(x - ClientLeft, y - ClientTop, Deep,myOut);
            return myOut;
        }

        /// <summary>
        /// 直接返回指定ID的对象
        /// </summary>
        /// <param name="vID"></param>
        public DesignElement GetElementById(string vID) {
            return InnerGetElementById(myItems, vID);
        }
        /// <summary>
        /// Depth-first search returning the first element whose ID matches; with duplicate IDs this
        /// is the earlier element in tree order, while All keeps the later one.
        /// </summary>
        private DesignElement InnerGetElementById(System.Collections.IEnumerable elements, string vID) {
            foreach (DesignElement element in elements) {
                if (element.ID == vID) return element;
                if (element is DesignElementContainer) {
                    DesignElement elem = InnerGetElementById(((DesignElementContainer)element).Items, vID);
                    if (elem != null) return elem;
                }
            }
            return null;
        }

		/// <summary>
		/// The document's label is its title.
		/// </summary>
		public override string LabelText
		{
			get{ return strTitle; }
		}

		System.Drawing.Point myMousePosition = System.Drawing.Point.Empty;   //保存文档的鼠标所在坐标
		public System.Drawing.Point MousePosition
		{
			get{ return myMousePosition; }
		}

		System.Drawing.Point myLocationInScreen = System.Drawing.Point.Empty;   //保存文档的左上角在屏幕中的坐标
		public override System.Drawing.Point LocationInScreen
		{
			get{ return myLocationInScreen; }
		}
		internal void UpdatePosInScreen(System.Drawing.Point p)
		{
			UpdatePosInScreen(p.X,p.Y);
		}

		/// <summary>
		/// Derives the document's screen origin by subtracting the given control-relative point
		/// from the current screen mouse position, which holds when that point is the mouse's own
		/// position, as in HandleMouseDown. Mouse at (500,400) with point (120,80) gives (380,320).
		/// </summary>
		private void UpdatePosInScreen(int x,int y)
		{
			System.Drawing.Point myPoint = Control.MousePosition;
			myLocationInScreen.X = myPoint.X - x;
			myLocationInScreen.Y = myPoint.Y - y;
		}

		protected DesignElement myHoverElement = null;   //保存鼠标悬浮对象

		public DesignElement HoverElement
		{
			get{ return myHoverElement; }
		}

		public virtual void HandleBoundsChange(DesignElement element,System.Drawing.Rectangle OldBounds,System.Drawing.Rectangle NewBounds)
		{ 
			
		}
		/// <summary>
		/// In panning mode a held button scrolls the view and the event is consumed; otherwise the
		/// hover element is updated and, unless a creation is pending, the base container handles
		/// the move. A pending creation swallows the move and returns false.
		/// </summary>
		public override bool HandleMouseMove(DesignEventArgs e)
		{
			myMousePosition = Control.MousePosition;
			if(myMouseDragMoveInfo !=null)
			{
				if (myMouseDragMoveInfo.MouseDown)
				{
					int dx = myMousePosition.X - myMouseDragMoveInfo.LastPoint.X;
					int dy = myMousePosition.Y - myMouseDragMoveInfo.LastPoint.Y;
					myMouseDragMoveInfo.LastPoint = myMousePosition;
					// The scroll offset is the negated mouse movement: a move of (10,-5) is passed
					// as (-10,5).
					if(dx!=0 || dy!=0)
						myControl.MoveScrollPos(-dx,-dy);
				}
				return true;
			}
			myHoverElement = GetElementByPos(e.X,e.Y,true);
			if (myCreatingInfo == null)
			   return base.HandleMouseMove(e);
			return false;
		}
		/// <summary>
		/// In panning mode the release just ends the drag and is consumed.
		/// </summary>
		public override bool HandleMouseUp(DesignEventArgs e)
		{
			myMousePosition = Control.MousePosition;
			if(myMouseDragMoveInfo !=null)
			{
				myMouseDragMoveInfo.MouseDown = false;
				return true;
			}
			return base.HandleMouseUp(e);
		}

		/// <summary>
		/// The base version allows every tag in every container; subclasses override it to veto
		/// creation in HandleMouseDown.
		/// </summary>
		public virtual bool CanCreateElement(DesignElementContainer vParent,string vTagName)
		{ 
			return true;
		}

		/// <summary>
		/// Entry point from the host control with client coordinates: it records the mouse and the
		/// document's screen origin, commits any open label edit, converts the point through
		/// CreateMouseEventArgs and dispatches. If the handler left a dirty area, bounds are
		/// refitted and repainted.
		/// </summary>
		public virtual bool HandleMouseDown(int x, int y,System.Windows.Forms.MouseButtons Button)
		{
			myMousePosition = Control.MousePosition;
			DesignEventArgs e = CreateMouseEventArgs(new MouseEventArgs(Button,0,x,y,0));
			Point myPoint = new Point(x,y);
			UpdatePosInScreen(myPoint);
			myMousePosition = Control.MousePosition;

            OnEndLabelEdit();
			// The view coordinates are replaced with the raw client coordinates passed in; the
			// drag bar later reads these through ViewX and ViewY.
			e.intViewX = x;
			e.intViewY = y;
            bool vResult = HandleMouseDown(e);
			if (!myInvalidateRect.IsEmpty)
			{
				FixBounds(false);
				UpdateView();
			}
			return vResult;
		}
		/// <summary>
		/// Paths in order: a pending creation is completed here and the press consumed; otherwise
		/// the drag bar gets the first chance unless panning is on; otherwise the base container
		/// handles it, and in panning mode, if the control's ScrollFlag stayed false, a drag starts
		/// at the current mouse position.
		/// </summary>
		public override bool HandleMouseDown(DesignEventArgs e)
		{
			// ScrollFlag is reset so the check after the base handler sees only what this press
			// set.
			myControl.ScrollFlag = false;
			if(myCreatingInfo != null)
			{
				int x = e.X-ClientLeft;
				int y = e.Y-ClientTop;
				DesignElementContainer myContainer = myCreatingInfo.Container;
				if(myContainer == null)
				{
					// With no fixed container, the element under the point is used when it is a
					// container, otherwise its parent; a press on empty space returns false and
					// leaves the creation pending.
					DesignElement element = GetElementByPos(x,y,true);
					if(element == null) return false;
					myContainer = element as DesignElementContainer;
					if(myContainer == null)
						myContainer = element.Parent;
				}
				if( myContainer != null && CanCreateElement(myContainer,myCreatingInfo.TagName) )
				{
					// The container captures the two rubber-band points in scaled view space; a
					// null result creates nothing.
					System.Drawing.Point[] points = myContainer.GetPointsWithCapture(x,y,myCreatingInfo.DrawStyle);
					if (points!=null)
					{
						DesignElement element = CreateElement(myCreatingInfo.TagName);
						if(element != null)
						{
							// Both points are unscaled back to document units before becoming
							// bounds or line ends.
							points[0] = myViewScale.UnTransform(points[0]);
							points[1] = myViewScale.UnTransform(points[1]);
							// The element is added before its geometry is set, then gets its
							// default design properties, is measured and becomes the sole
							// selection in its container.
							myContainer.Add(element);
							if(element is DesignLineElement)
							{
								DesignLineElement myDesignLineElement =  ((DesignLineElement)element);
								myDesignLineElement.P1 = points[0];
								myDesignLineElement.P2 = points[1];
								myDesignLineElement.InnerCallPositionChange();
							}
							else
								element.Bounds = RectangleCommon.GetRectangle(points[0],points[1]);
							element.InitDesignProperty();
							element.RefreshSize();
							myContainer.ClearSelection();
							RaiseAddEvent(element);
							SetCurrentObject(element);
						}
					}
				}
				// A null add notification follows every completed attempt, created or not, which
				// also sets Modified; the pending creation then ends.
				RaiseAddEvent(null);
				myCreatingInfo = null;
				if (!myInvalidateRect.IsEmpty)
				{
					FixBounds(false);
					UpdateView();
				}
				return true;
			}
			if(myMouseDragMoveInfo == null)
				if(myElementDragBar.HandleMouseDown(e.ViewX,e.ViewY,e.Button))
					return true;
			// Marks the document as the source before the base container dispatches.
			e.mySrcElement = this;
			bool bolOut = base.HandleMouseDown(e);
			if(myMouseDragMoveInfo != null)
				if (!myControl.ScrollFlag)
				{
					myMouseDragMoveInfo.MouseDown = true;
					myMouseDragMoveInfo.StartPoint = Control.MousePosition;
					myMouseDragMoveInfo.LastPoint = Control.MousePosition;
					bolOut = true;
				}
			if (!myInvalidateRect.IsEmpty)
			{
				FixBounds(false);
				UpdateView();
			}
			return bolOut;
		}

        public void UpdateView(object sender, EventArgs e) {
            UpdateView();
        }

        /// <summary>
        /// True when one dimension is positive and the other is not negative: (5,0) and (0,5) pass,
        /// while (0,0) and (5,-1) fail.
        /// </summary>
        public virtual bool InvalidSize(int width, int height) {
            if (width > 0 && height >= 0) return true;
            if (height > 0 && width >= 0) return true;
            return false;
        }

		/// <summary>
		/// ElementBorder.DrawNoneBorderLine follows design mode, and the first element of the
		/// Graphics matrix, the horizontal scale factor when no rotation is applied, becomes the
		/// runtime scale before the tree is painted and the drag bar drawn over it.
		/// </summary>
		public override bool RefreshView(DesignPaintEventArgs e)
		{
			ElementBorder.DrawNoneBorderLine = bolDesignMode;
			fRuntimeScaleRate = e.Graphics.Transform.Elements[0];
			bool bolOut = base.RefreshView(e);
			myElementDragBar.RefreshView(e.Graphics,e.ClipRect);
			InvalidateForBorder = false;
			return bolOut;

		}
		#region RuntimeScaleRate
		protected float fRuntimeScaleRate = 1; //保存工作时放大倍数
		public float RuntimeScaleRate
		{
			get{ return fRuntimeScaleRate; }
		}
		#endregion
	
		/// <summary>
		/// Renders the content into a new bitmap scaled by ScaleRate with BlankMargin pixels on
		/// each side, or returns null when there is no content; content 200 by 100 at ScaleRate 2
		/// with margin 10 gives 420 by 220.
		/// </summary>
		public override Bitmap CreateBMP(float ScaleRate, int BlankMargin)
		{
            var rect = GetContentBounds(false);
            rect.Offset(Left, Top);

            if (rect.Width <= 0 || rect.Height <= 0) return null;

            var outBmp = new Bitmap(
                (int)(ScaleRate * rect.Width)+BlankMargin*2,
                (int)(ScaleRate * rect.Height)+BlankMargin*2);

            using (Graphics gdi = Graphics.FromImage(outBmp)) {
                gdi.Clear(SystemColors.Window);

                // The translation is applied before the scale, so the margin is divided by
                // ScaleRate to come out as BlankMargin pixels after scaling.
                gdi.TranslateTransform((float)(-rect.Left + BlankMargin/ScaleRate), (float)(-rect.Top + BlankMargin/ScaleRate)
                    , System.Drawing.Drawing2D.MatrixOrder.Append);
                float xzoom = myViewScale.XZoom;
                float yzoom = myViewScale.YZoom;
                myViewScale.Zoom(ScaleRate);
                gdi.ScaleTransform(ScaleRate, ScaleRate, System.Drawing.Drawing2D.MatrixOrder.Append);
                myViewScale.XZoom = xzoom;
                myViewScale.YZoom = yzoom;

                var pe = new DesignPaintEventArgs(gdi, rect);
                fRuntimeScaleRate = ScaleRate;

                RefreshView(pe);
            }

			return outBmp;
		}
		/// <summary>
		/// Writes the content to the stream as a metafile with a 10 pixel blank border, returning
		/// false when there is no content; a temporary bitmap supplies the reference device context
		/// the metafile needs.
		/// </summary>
		public bool CreateMetaImage(Stream myStream)
		{

            var clipRect = GetContentBounds(false);
            if (clipRect.Width <= 0 || clipRect.Height <= 0) return false;

            const int blankWidth = 10;
            // Content at (50,30) sized 200 by 100 becomes a frame at (40,20) sized 220 by 120, and
            // the translation below moves its top-left to the origin.
            clipRect.X -= blankWidth;
            clipRect.Y -= blankWidth;
            clipRect.Width += blankWidth * 2;
            clipRect.Height += blankWidth * 2;

            var bmpOut = new Bitmap(clipRect.Width, clipRect.Height);
            using (Graphics gdiOut = Graphics.FromImage(bmpOut)) {
                IntPtr handle = gdiOut.GetHdc();
                var meta = new Metafile(myStream, handle, new Rectangle(0, 0, clipRect.Width, clipRect.Height), System.Drawing.Imaging.MetafileFrameUnit.Pixel);

                using (Graphics gdi = Graphics.FromImage(meta)) {
                    gdi.Clear(SystemColors.Window);

                    gdi.TranslateTransform((float)(-clipRect.Left), (float)(-clipRect.Top));

                    var pe = new DesignPaintEventArgs(gdi, clipRect);

                    RefreshView(pe);
                }

                // The metafile is disposed before the device context is released back to the
                // bitmap Graphics.
                meta.Dispose();
                gdiOut.ReleaseHdc(handle);
            }

			return true;
		}
		#region Label Edit

        /// <summary>
        /// 对象標題編輯
        /// </summary>
		public void EndLabelEdit()
		{
			// Discards an open edit without passing its text to the element, removing the edit box
			// from the control.
			if(CurrentLabelEditArgs != null)
			{
				if(CurrentLabelEditArgs.EditControl != null)
				{
					Control myControl = CurrentLabelEditArgs.EditControl;
					CurrentLabelEditArgs.EditControl = null;
					this.myControl.Controls.Remove(myControl);
					UpdateView();
				}
				CurrentLabelEditArgs = null;
			}
		}

		/// <summary>
		/// Starts in-place title editing for the element under the double-clicked point: the point
		/// is unscaled, made relative to the document and hit-tested, and an ILabelEditable element
		/// with editing enabled is offered a TextBox, which it can cancel. An accepted box is wired
		/// to commit on Enter and on focus loss, added to the control and focused.
		/// </summary>
		internal void OnDoubleClick(int x,int y)
		{
			CurrentLabelEditArgs = null;
			if (myControl.HasBindControl)
			{
				Point myPoint = new Point(x,y);
				myPoint = myViewScale.UnTransform(myPoint);
				myPoint.Offset(-myBounds.Left,-myBounds.Top);
				// A point landing exactly on the document origin, (0,0), counts as empty and
				// starts no edit.
				if (!myPoint.IsEmpty)
				{
					DesignElement myElement = GetElementByPos(myPoint.X,myPoint.Y,true);
					if (myElement is ILabelEditable)
					{
						ILabelEditable myELabelEditor = (ILabelEditable)myElement;
						if (!myELabelEditor.EnableLabelEdit) return;

						LabelEditArgs e = new LabelEditArgs();
						e.MousePosition = myPoint;
						e.Cancel = false;
						e.Document = this;
						e.Sender = myELabelEditor;
						e.EditControl = new TextBox();
						myELabelEditor.BeginLabelEdit(e);
						if (e.Cancel)
							e.EditControl.Dispose();
						else
						{
                            e.SetEditorControl();
							e.EditControl.KeyDown += new KeyEventHandler(EditControl_KeyDown);
							e.EditControl.LostFocus += new EventHandler(EditControl_LostFocus);
							myControl.Controls.Add(e.EditControl);
							e.EditControl.Visible = true;
							e.EditControl.Focus();
							e.EditControl.Select();
							CurrentLabelEditArgs = e;
						}
					}
				}
			}
		}

		/// <summary>
		/// Commits an open edit: the element's EndLabelEdit runs only when the text differs from
		/// the original value, then the box is removed, disposed and the view repainted. Any
		/// exception is shown in a message box, and the edit state is cleared either way.
		/// </summary>
		public void OnEndLabelEdit()
		{
			if(CurrentLabelEditArgs != null)
			{
				try{
					CurrentLabelEditArgs.NewValue = CurrentLabelEditArgs.EditControl.Text;
					if(CurrentLabelEditArgs.NewValue != CurrentLabelEditArgs.LabelValue)
						CurrentLabelEditArgs.Sender.EndLabelEdit(CurrentLabelEditArgs);
					Control myControl = CurrentLabelEditArgs.EditControl;
					// Clearing the edit state before removing the box means a LostFocus raised
					// during removal finds no open edit.
					CurrentLabelEditArgs = null;
					this.myControl.Controls.Remove(myControl);
					myControl.Dispose();
					UpdateView();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
				CurrentLabelEditArgs = null;
			}
		}
		LabelEditArgs CurrentLabelEditArgs = null; //保存当前活动对象的编辑器
		private void EditControl_LostFocus(object sender, EventArgs e)
		{
			OnEndLabelEdit();
		}
		private void EditControl_KeyDown(object sender, KeyEventArgs e)
		{
			if(CurrentLabelEditArgs == null)return;
			// Plain Enter commits, while Ctrl+Enter is left to the edit box.
			if(e.KeyCode == Keys.Enter && !e.Control)
				OnEndLabelEdit();
		}
		#endregion
		/// <summary>
		/// Converts client coordinates to view coordinates by undoing scroll and then zoom, and to
		/// document-relative ones by subtracting the document's position; the parent coordinates
		/// equal the document ones. A null argument uses the current mouse position and buttons.
		/// </summary>
		internal DesignEventArgs CreateMouseEventArgs(MouseEventArgs e)
		{
			// The shared starting cursor is reset from DefaultCursor on each event.
			DesignEventArgs.myCursor = DefaultCursor;
			if(e==null)
			{
				Point myPoint = myControl.MousePosition;
				e = new MouseEventArgs(Control.MouseButtons,0,myPoint.X,myPoint.Y,0);
			}
			DesignEventArgs myArgs = new DesignEventArgs();
			myArgs.intWheelDelta = e.Delta;
			myArgs.intClientX = e.X;
			myArgs.intClientY = e.Y;
			
			Point myPoint1 = new Point(e.X,e.Y);
			myPoint1 = myControl.ClientPointToView(myPoint1);
			myPoint1 = myViewScale.UnTransform(myPoint1);

			myArgs.intViewX = myPoint1.X;
			myArgs.intViewY = myPoint1.Y;
			myArgs.intX = myPoint1.X - Left;
			myArgs.intY = myPoint1.Y - Top;
			myArgs.intParentX = myArgs.X;
			myArgs.intParentY = myArgs.Y;
			return myArgs;
		}
		#endregion
	}
}
