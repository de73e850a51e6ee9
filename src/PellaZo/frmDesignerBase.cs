/*
 * Builds the main designer window and binds one design document to the drawing canvas, the tree
 * view, the scale viewer, the property list, the toolbar and two script editors. The Load event
 * runs InitForm. InitForm sets up the editors, builds the toolbar from a resource and fills two
 * image lists from subclass-supplied info. It then lets the subclass create the document in
 * InitDesignDocument, wires that document into every view, compiles the script and registers the
 * named actions. Toolbar clicks go through ButtonClick, which either starts element creation or
 * runs a "vbs:" script method or the first enabled action whose Name matches the button Command.
 * The code tab turns the document into XML or XSLT output and shows it as highlighted text or in
 * the embedded browser. Subclasses supply the resource name, images, document and demo file
 * through virtual members.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Management;
using System.Reflection;
using TalneRia;
using TalvaRia;
using ZenviVio;
using JalroRia;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

using System.Text;


namespace PellaZo {
	public class frmDesignerBase : System.Windows.Forms.Form {
		protected System.Windows.Forms.TabControl myTab;
		protected System.Windows.Forms.TabPage tabDesign;
		protected PellaZo.DesignEditControl ctlDesign;
		protected System.Windows.Forms.TabPage tabCode;
		protected ICSharpCode.TextEditor.TextEditorControl myText;
		/// <summary>
		/// Takes the place of myText in the code tab when generated output contains the
		/// "view_as_html" marker.
		/// </summary>
		protected AxSHDocVw.AxWebBrowser myWeb;
		protected System.Windows.Forms.Button cmdSaveCode;
		protected System.Windows.Forms.Button cmdCreateCode;
		protected System.Windows.Forms.ComboBox cboTemplate;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.TabPage tabVBA;
		protected ICSharpCode.TextEditor.TextEditorControl txtScript;
		protected System.Windows.Forms.Panel panel3;
		protected System.Windows.Forms.Button cmdRun;
		protected System.Windows.Forms.Button cmdCompilte;
		protected System.Windows.Forms.Button cmdOutportScript;
		protected System.Windows.Forms.Splitter splitter1;
		protected System.Windows.Forms.StatusBar myStatusBar;
		public System.Windows.Forms.StatusBarPanel myStatuPanel;
		protected System.Windows.Forms.Panel pnlScaleViewer;
		protected System.Windows.Forms.Panel pnlList;
		protected System.Windows.Forms.Panel pnlPropertyList;
		protected System.Windows.Forms.Splitter splitter2;
		protected PellaZo.DesignTreeView myTreeView;
		protected System.Windows.Forms.ToolTip myTooltip;
		protected System.Windows.Forms.Panel pnlToolbar;
		/// <summary>
		/// Stays hidden until ShowProgress positions and shows it over the status bar.
		/// </summary>
		protected System.Windows.Forms.ProgressBar myProgress;
		protected System.Windows.Forms.StatusBarPanel myPnlInfo;
		protected System.Windows.Forms.Panel pnlCreateCode;
		private System.ComponentModel.IContainer components;
		
		// 存放所有操作

		protected DesignerActionCollection myActions = new DesignerActionCollection();

		/// <summary>
		/// 当前系统名称
		/// </summary>
		protected string strAppName = null;

		/// <summary>
		/// Its Document is set to myDesignDocument in InitForm. Its Result is what the code tab
		/// shows and what cmdSaveCode_Click writes to disk.
		/// </summary>
		protected ZenviVio.DocumentXSLTransform myTransform=new ZenviVio.DocumentXSLTransform();

		/// <summary>
		/// 属性列表
		/// </summary>
		protected TalvaRia.PropertyList myPropertyList=new TalvaRia.PropertyList();
		/// <summary>
		/// Shared view controller that InitForm gives the tree view, the document and the property
		/// list. It provides file reopening, alerts, tree refreshes and the form caption.
		/// </summary>
		protected DesignerViewControl myControl=new DesignerViewControl();

		/// <summary>
		/// Main toolbar, loaded from the "main" toolbars element. Button Command strings are
		/// matched against DesignerAction names.
		/// </summary>
		internal JalroRia.XToolbar myToolbar=new JalroRia.XToolbar();
		protected PellaZo.DocumentScaleViewer myScaleViewer=new DocumentScaleViewer();

		/// <summary>
		/// 设计文档
		/// </summary>
		protected ZenviVio.DesignDocument myDesignDocument=null;
		/// <summary>
		/// 工具条图片列表
		/// </summary>
		protected PellaZoImageList  imgToolbar=new PellaZoImageList();
		/// <summary>
		/// 程序图片列表
		/// </summary>
		protected PellaZoImageList imgApp=new PellaZoImageList();
		/// <summary>
		/// Rebuilt by InitScriptMenu before each showing, with one item per compiled script method.
		/// </summary>
		protected ContextMenu myRunScriptMenu=new ContextMenu();

		/// <summary>
		/// Only builds the controls. The document is wired up later, when Load calls InitForm, so
		/// members that use myDesignDocument fail before that.
		/// </summary>
		public frmDesignerBase() {
			InitializeComponent();
		}

		#region 加载图片列表
		/// <summary>
		/// Order matters here. The toolbar and image lists are ready before InitDesignDocument, so
		/// the document can take imgApp. myDesignDocument must be non-null after that call or the
		/// next lines throw. Actions are registered last so they can read the toolbar's pushed
		/// states.
		/// </summary>
		public virtual void InitForm() {
			dlgFlash.SetStatus("正在初始化用户界面...");
			myTab.SelectedIndexChanged+=new EventHandler(myTab_SelectedIndexChanged);
			AppResource.Instance.AppName=ResAppName;
			this.strAppName=GetStringRes("appname");
			AppInformation.Local.ProductName=ResAppName;
			AppInformation.Local.Description=GetStringRes("appname");
			SystemDebug.Instance.SystemName=GetStringRes("appname");
			AppInformation.Local.Save();
			this.BackColor=StringConvertHelper.ToColorValueAbs("#A9D2FE");
			this.myText.SetHighlighting("VBNET");
			this.myText.Font=System.Windows.Forms.Control.DefaultFont;
			// Code page 936 is the Simplified Chinese (GBK) ANSI code page.
			this.myText.Encoding=System.Text.Encoding.GetEncoding(936);
			this.myText.IndentStyle=IndentStyle.Auto;
			this.myText.LineViewerStyle=LineViewerStyle.None;
			this.myText.ShowEOLMarkers=false;
			this.myText.ShowInvalidLines=false;
			this.myText.ShowSpaces=false;
			this.myText.ShowTabs=false;
			this.myText.ShowVRuler=false;
			// Both editors load the same "<ResAppName>.vbs" file from the program folder.
			// cmdOutportScript_Click writes txtScript back to that file.
			this.myText.Text=FileHelper.LoadAnsiFile(this.GetFullFileName(this.ResAppName+".vbs"));

			this.txtScript.SetHighlighting("VBNET");
			this.txtScript.Font=System.Windows.Forms.Control.DefaultFont;
			this.txtScript.Encoding=System.Text.Encoding.GetEncoding(936);
			this.txtScript.IndentStyle=IndentStyle.Auto;
			this.txtScript.LineViewerStyle=LineViewerStyle.None;
			this.txtScript.ShowEOLMarkers=false;
			this.txtScript.ShowInvalidLines=false;
			this.txtScript.ShowSpaces=false;
			this.txtScript.ShowTabs=false;
			this.txtScript.ShowVRuler=false;
			this.txtScript.Text=FileHelper.LoadAnsiFile(this.GetFullFileName(this.ResAppName+".vbs"));



			this.myToolbar.BindControl=this.pnlToolbar;
			this.myToolbar.ImageList=imgToolbar;
			this.myToolbar.ToolTip=myTooltip;
			this.myToolbar.AutoResize=true;
			this.myToolbar.BackColor=StringConvertHelper.ToColorValueAbs("#93D0CB");
			this.myToolbar.FromXML(AppResource.Instance.GetToolBarsElement("main"));
			this.myToolbar.RefreshSize();
			// The panel height follows the toolbar's computed bounds plus 2 pixels of margin.
			this.pnlToolbar.Height=this.myToolbar.ViewBounds.Height+2;
			this.myToolbar.OnButtonClick=new XToolbarHandler(ButtonClick);
			// One info object is reused. Clear resets it between the two lists, so a subclass that
			// fills nothing for the app list leaves FileNames null, and LoadImageList returns
			// without adding images.
			ImageListLoadInfo info=new ImageListLoadInfo();
			GetToolImageListLoadInfo(info);
			LoadImageList(imgToolbar,info);
			info.Clear();
			GetAppImageListLoadInfo(info);
			LoadImageList(imgApp,info);

			// Subclasses must assign myDesignDocument in this override.
			this.InitDesignDocument();
			myTransform.Document=myDesignDocument;

			myDesignDocument.Border.BackColor=myDesignDocument.DefaultBackColor;
			myDesignDocument.Desc=this.GetStringRes("defaultdocname");
			myDesignDocument.OnChange+=new OnChangeDelegate(this.myDocument_OnChange);
			myDesignDocument.OnCurrentChanged+=new EventHandler(this.myDocument_OnCurrentChanged);
			myDesignDocument.ImageList=imgApp;
			myDesignDocument.VBAElement.Engine.SystemName=myControl.AppName;

			myDesignDocument.VBAElement.Engine.WindowObject=this.CreateVBAWindow();
			myDesignDocument.MouseDragMove=true;
			// The final value follows the pushed state of the toolbar's "move" button.
			myDesignDocument.MouseDragMove=this.myToolbar.GetPushed("move");

			ctlDesign.BackColor=Color.FromArgb(255,54,76,117);
			ctlDesign.Document=myDesignDocument;
			ctlDesign.ScaleViewer=myScaleViewer;

			myTreeView.BackColor=StringConvertHelper.ToColorValueAbs("#A9D2FE");
			myTreeView.Document=myDesignDocument;

			myScaleViewer.BindControl=pnlScaleViewer;
			myScaleViewer.Document=myDesignDocument;
			// pnlScaleViewer is docked inside pnlToolbar, so making its width equal to the toolbar
			// panel's client height gives a square preview area.
			pnlScaleViewer.Width=pnlToolbar.ClientSize.Height;
			myScaleViewer.ViewBounds=new Rectangle(new Point(0),pnlScaleViewer.ClientSize);

			myControl.TreeView=myTreeView;
			myControl.Document=myDesignDocument;
			myControl.PropertyList=myPropertyList;
			myControl.AppName=GetStringRes("appname");
			myControl.OnRefreshTreeNode=new RefreshTreeNodeHandler(RefreshTreeNode);
			myControl.StatusText+=new EventHandler(myControl_StatusText);
			// Repeated at this point because myControl.AppName has now been set from the "appname"
			// resource.
			myDesignDocument.VBAElement.Engine.SystemName=myControl.AppName;

			myWeb.Dock=System.Windows.Forms.DockStyle.Fill;
			myText.Dock=System.Windows.Forms.DockStyle.Fill;
			myWeb.Visible=false;

			myPropertyList.BindControl=pnlPropertyList;
			// Set through the type name, so it applies to every PropertyBooleanItem, not only this
			// property list.
			PropertyBooleanItem.CompressXML=false;
			myPropertyList.AddStringConvert(AppResource.Instance.GetStringTable("property"));
			myPropertyList.AfterSetObject+=new EventHandler(myPropertyList_AfterSetOject);

			// GetImageIndex returns indexes into this list, which is built from imgApp.
			this.myTreeView.ImageList=imgApp.CreateStdImageList();

			tabCode.Text=GetStringRes("outputcode");
			tabDesign.Text=GetStringRes("designpanel");
			tabVBA.Text=GetStringRes("scripttitle");

			myPnlInfo.Text=myControl.AppName;

            dlgFlash.SetStatus("正在编译脚本...");
            // Compiles without alerts, so a failed compile shows no message here. InitScriptMenu
            // later reports the uncompiled script when a run is attempted.
            this.CompiliteScript(false);

			RegisteActions();

            // Each action gets the form, the toolbar, the document and an initial BoolValue taken
            // from the toolbar button with the same name.
            foreach (DesignerAction act in myActions)
            {
                act.SetDesignerForm(this);
                act.SetToolbar(myToolbar);
                act.BoolValue = myToolbar.GetPushed(act.Name);
                act.Document = myDesignDocument;
            }

        }
    
        /// <summary>
        /// Names must equal the toolbar button Command strings, because CommandButtonClick,
        /// HandleCommand and myDocument_OnCurrentChanged all match by name. An override that calls
        /// the base keeps these entries.
        /// </summary>
        protected virtual void RegisteActions()
        {
            this.myActions.Add(new DesignerElementAlignAction("aligngrid", ZenviVio.AlignActionStyle.Grid));
            this.myActions.Add(new DesignerElementAlignAction("alignleft", ZenviVio.AlignActionStyle.Left));
            this.myActions.Add(new DesignerElementAlignAction("aligncenter", ZenviVio.AlignActionStyle.Center));
            this.myActions.Add(new DesignerElementAlignAction("alignright", ZenviVio.AlignActionStyle.Right));
            this.myActions.Add(new DesignerElementAlignAction("aligntop", ZenviVio.AlignActionStyle.Top));
            this.myActions.Add(new DesignerElementAlignAction("alignlinecenter", ZenviVio.AlignActionStyle.LineCenter));
            this.myActions.Add(new DesignerElementAlignAction("alignbottom", ZenviVio.AlignActionStyle.Bottom));
            this.myActions.Add(new DesignerElementAlignAction("alignwidth", ZenviVio.AlignActionStyle.Width));
            this.myActions.Add(new DesignerElementAlignAction("aligngridsize", ZenviVio.AlignActionStyle.GridSize));
            this.myActions.Add(new DesignerElementAlignAction("alignheight", ZenviVio.AlignActionStyle.Height));
            this.myActions.Add(new DesignerElementAlignAction("alignsize", ZenviVio.AlignActionStyle.Size));
            this.myActions.Add(new DesignerElementAlignAction("alignlinedis", ZenviVio.AlignActionStyle.LineDis));
            this.myActions.Add(new DesignerElementAlignAction("biglinedis", ZenviVio.AlignActionStyle.BigLineDis));
            this.myActions.Add(new DesignerElementAlignAction("smalllinedis", ZenviVio.AlignActionStyle.SmallLineDis));
            this.myActions.Add(new DesignerElementAlignAction("removelinedis", ZenviVio.AlignActionStyle.RemoveLineDis));
            this.myActions.Add(new DesignerElementAlignAction("alignupdowndis", ZenviVio.AlignActionStyle.UpdownDis));
            this.myActions.Add(new DesignerElementAlignAction("bigupdowndis", ZenviVio.AlignActionStyle.BigUpdownDis));
            this.myActions.Add(new DesignerElementAlignAction("smallupdowndis", ZenviVio.AlignActionStyle.SmallUpdownDis));
            this.myActions.Add(new DesignerElementAlignAction("removeupdowndis", ZenviVio.AlignActionStyle.RemveUpdownDis));
            this.myActions.Add(new DesignerElementAlignAction("boundscenter", ZenviVio.AlignActionStyle.BoundsCenter));
            this.myActions.Add(new DesignerElementAlignAction("boundslinecenter", ZenviVio.AlignActionStyle.BoundsLineCenter));
            this.myActions.Add(new DesignerElementAlignAction("bringfront", ZenviVio.AlignActionStyle.BringToFront));
            this.myActions.Add(new DesignerElementAlignAction("sendtoback", ZenviVio.AlignActionStyle.SendToBack));

            this.myActions.Add(new DesignerNewFileAction("new"));
            this.myActions.Add(new DesignerOpenAction("open"));
            this.myActions.Add(new DesignerSaveAction("save"));
            this.myActions.Add(new DesignerSaveAsAction("saveas"));
            this.myActions.Add(new DesignerSaveImageAction("saveimage"));
            // Plain actions wrap private methods of this form through ActionHandler delegates.
            this.myActions.Add(new DesignerAction("zoomin",new ActionHandler(ZoomIn)));
            this.myActions.Add(new DesignerAction("zoomout",new ActionHandler(ZoomOut)));
            this.myActions.Add(new DesignerAction("clearzoom",new ActionHandler(ClearZoom)));
            this.myActions.Add(new DesignerAction("preview",new ActionHandler(Preview)));
            this.myActions.Add(new DesignerAction("copy",new ActionHandler(CopySelection)));
            this.myActions.Add(new DesignerAction("cut",new ActionHandler(CutSelection)));
            this.myActions.Add(new DesignerAction("paste",new ActionHandler(Paste)));
            this.myActions.Add(new DesignerAction("delete",new ActionHandler(DeleteSelection)));
            this.myActions.Add(new DesignerAction("about",new ActionHandler(this.ShowAbout)));
            this.myActions.Add(new DesignerAction("runscript",new ActionHandler(RunScript)));

        }

        /// <summary>
        /// Returns the first action with a matching name that is neither Forbit nor disabled. It
        /// returns null otherwise, so a click on a disabled command does nothing.
        /// </summary>
        protected DesignerAction GetAction(string strName)
        {
            foreach (DesignerAction act in this.myActions)
            {
                if (!act.Forbit && act.Enable && act.Name == strName)
                {
                    return act;
                }
            }
            return null;
        }
		/// <summary>
		/// Scales the view by 0.75, fixes the bounds, then repaints the canvas and the scale
		/// viewer. The zoomin button is disabled once XZoom drops below 0.4, and zoomout is
		/// re-enabled on every call.
		/// </summary>
		private void ZoomIn() {
			this.myDesignDocument.ViewScale.Zoom(0.75f);
			myDesignDocument.FixBounds(true);

			ctlDesign.Refresh();
			if(myDesignDocument.ViewScale.XZoom<0.4)
				this.myToolbar.SetButtonEnable("zoomin",false);
			myToolbar.SetButtonEnable("zoomout",true);
			myScaleViewer.RefreshView();
		}

		private void ZoomOut() {
			// 1.3333334 is the reciprocal of the 0.75 used by ZoomIn. The zoomout button is
			// disabled once XZoom exceeds 4.
			myDesignDocument.ViewScale.Zoom(1.3333334F);
			myDesignDocument.FixBounds(true);
			ctlDesign.Refresh();
			if(myDesignDocument.ViewScale.XZoom>4)
				this.myToolbar.SetButtonEnable("zoomout",false);
			myToolbar.SetButtonEnable("zoomin",true);
			myScaleViewer.RefreshView();
		}
		/// <summary>
		/// Restores the default scale and re-enables both zoom buttons, because neither limit can
		/// apply after a reset.
		/// </summary>
		private void ClearZoom() {
			myDesignDocument.ViewScale.ClearZoom();
			myDesignDocument.FixBounds(true);
			ctlDesign.Refresh();
			myToolbar.SetButtonEnable("zoomin",true);
			myToolbar.SetButtonEnable("zoomout",true);
			myScaleViewer.RefreshView();
		}

		/// <summary>
		/// The panel's visibility follows the pushed state of the "preview" button.
		/// myDocument_OnChange refreshes the viewer only while the panel is visible.
		/// </summary>
		private void Preview() {
			this.pnlScaleViewer.Visible=myToolbar.GetPushed("preview");
			myScaleViewer.RefreshView();
		}
		private void DeleteSelection() {
			// A null list means nothing was deleted, so the tree is not rebuilt.
			DesignElementList list=myDesignDocument.DeleteSelection();
			if(list!=null)
				this.myControl.RefreshTreeView();
		}

		private void CopySelection() {
			myDesignDocument.Copy();
		}
		private void Paste() {
			// The tree is rebuilt only when Paste reports success, and likewise only when Cut
			// returns a list.
			if(myDesignDocument.Paste())
				this.myControl.RefreshTreeView();
		}
		private void CutSelection() {
			if(myDesignDocument.Cut()!=null)
				this.myControl.RefreshTreeView();
		}

		/// <summary>
		/// Title takes precedence over FileName. For example, an empty Title with FileName "a.xml"
		/// gives "a.xml - " followed by the app name. When neither has content, a fixed "new
		/// document" prefix is used.
		/// </summary>
		public void UpdateFormText() {
			string strFormText=null;
			if(StringFormatHelper.HasContent(this.myDesignDocument.Title))
				strFormText=this.myDesignDocument.Title+" - "+this.strAppName;
			else if (StringFormatHelper.HasContent(this.myDesignDocument.FileName))
				strFormText=this.myDesignDocument.FileName+" - "+ this.strAppName;
			else
				strFormText="新建文档 - "+this.strAppName;
			this.Text=strFormText;
		}

		/// <summary>
		/// Needs InitForm to have run first, because it uses myControl and myDesignDocument.
		/// </summary>
		public virtual void AfterLoad() {
			if(this.GetDemoFileName()!=null) {
				string strFileName=Path.Combine(Application.StartupPath,this.GetDemoFileName());
				// If the subclass names a demo file that does not exist, neither the reopen nor
				// RefreshView runs.
				if(File.Exists(strFileName)) {
					dlgFlash.SetStatus("正在加载演示文件 ...");
					this.myControl.FileName=strFileName;
					this.myControl.ReOpenFile();
					this.Text=this.myControl.FormCaption;
					this.RefreshView();
				}
			}
			else
				RefreshView();
			// The script's "window_load" method runs in every branch, after any demo file has been
			// loaded.
			this.myDesignDocument.ExecuteScriptMethod("window_load",null,null);
		}
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDesignerBase));
            this.myTab = new System.Windows.Forms.TabControl();
            this.tabDesign = new System.Windows.Forms.TabPage();
            this.ctlDesign = new PellaZo.DesignEditControl();
            this.tabCode = new System.Windows.Forms.TabPage();
            this.myText = new ICSharpCode.TextEditor.TextEditorControl();
            this.myWeb = new AxSHDocVw.AxWebBrowser();
            this.pnlCreateCode = new System.Windows.Forms.Panel();
            this.cmdSaveCode = new System.Windows.Forms.Button();
            this.cmdCreateCode = new System.Windows.Forms.Button();
            this.cboTemplate = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabVBA = new System.Windows.Forms.TabPage();
            this.txtScript = new ICSharpCode.TextEditor.TextEditorControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cmdRun = new System.Windows.Forms.Button();
            this.cmdCompilte = new System.Windows.Forms.Button();
            this.cmdOutportScript = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.myStatusBar = new System.Windows.Forms.StatusBar();
            this.myStatuPanel = new System.Windows.Forms.StatusBarPanel();
            this.myPnlInfo = new System.Windows.Forms.StatusBarPanel();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.pnlScaleViewer = new System.Windows.Forms.Panel();
            this.pnlList = new System.Windows.Forms.Panel();
            this.pnlPropertyList = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.myTreeView = new PellaZo.DesignTreeView();
            this.myProgress = new System.Windows.Forms.ProgressBar();
            this.myTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.myTab.SuspendLayout();
            this.tabDesign.SuspendLayout();
            this.tabCode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myWeb)).BeginInit();
            this.pnlCreateCode.SuspendLayout();
            this.tabVBA.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myStatuPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myPnlInfo)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // myTab
            // 
            this.myTab.Controls.Add(this.tabDesign);
            this.myTab.Controls.Add(this.tabCode);
            this.myTab.Controls.Add(this.tabVBA);
            this.myTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myTab.Location = new System.Drawing.Point(228, 120);
            this.myTab.Name = "myTab";
            this.myTab.SelectedIndex = 0;
            this.myTab.Size = new System.Drawing.Size(572, 503);
            this.myTab.TabIndex = 9;
            // 
            // tabDesign
            // 
            this.tabDesign.Controls.Add(this.ctlDesign);
            this.tabDesign.Location = new System.Drawing.Point(4, 21);
            this.tabDesign.Name = "tabDesign";
            this.tabDesign.Size = new System.Drawing.Size(564, 478);
            this.tabDesign.TabIndex = 0;
            this.tabDesign.Text = "设计面板";
            // 
            // ctlDesign
            // 
            this.ctlDesign.AutoScroll = true;
            this.ctlDesign.BackColor = System.Drawing.Color.Silver;
            this.ctlDesign.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctlDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlDesign.Location = new System.Drawing.Point(0, 0);
            this.ctlDesign.Name = "ctlDesign";
            this.ctlDesign.Size = new System.Drawing.Size(564, 478);
            this.ctlDesign.TabIndex = 1;
            // 
            // tabCode
            // 
            this.tabCode.Controls.Add(this.myText);
            this.tabCode.Controls.Add(this.myWeb);
            this.tabCode.Controls.Add(this.pnlCreateCode);
            this.tabCode.Location = new System.Drawing.Point(4, 21);
            this.tabCode.Name = "tabCode";
            this.tabCode.Size = new System.Drawing.Size(564, 478);
            this.tabCode.TabIndex = 1;
            this.tabCode.Text = "输出代码";
            this.tabCode.Visible = false;
            // 
            // myText
            // 
            this.myText.Location = new System.Drawing.Point(120, 88);
            this.myText.Name = "myText";
            this.myText.Size = new System.Drawing.Size(384, 160);
            this.myText.TabIndex = 5;
            this.myText.Text = "";
            // 
            // myWeb
            // 
            this.myWeb.ContainingControl = this;
            this.myWeb.Enabled = true;
            this.myWeb.Location = new System.Drawing.Point(80, 136);
            this.myWeb.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("myWeb.OcxState")));
            this.myWeb.Size = new System.Drawing.Size(392, 256);
            this.myWeb.TabIndex = 6;
            // 
            // pnlCreateCode
            // 
            this.pnlCreateCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCreateCode.Controls.Add(this.cmdSaveCode);
            this.pnlCreateCode.Controls.Add(this.cmdCreateCode);
            this.pnlCreateCode.Controls.Add(this.cboTemplate);
            this.pnlCreateCode.Controls.Add(this.label1);
            this.pnlCreateCode.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCreateCode.Location = new System.Drawing.Point(0, 0);
            this.pnlCreateCode.Name = "pnlCreateCode";
            this.pnlCreateCode.Size = new System.Drawing.Size(564, 40);
            this.pnlCreateCode.TabIndex = 0;
            // 
            // cmdSaveCode
            // 
            this.cmdSaveCode.Location = new System.Drawing.Point(432, 8);
            this.cmdSaveCode.Name = "cmdSaveCode";
            this.cmdSaveCode.TabIndex = 3;
            this.cmdSaveCode.Text = "保存代码";
            this.cmdSaveCode.Click += new System.EventHandler(this.cmdSaveCode_Click);
            // 
            // cmdCreateCode
            // 
            this.cmdCreateCode.Location = new System.Drawing.Point(328, 8);
            this.cmdCreateCode.Name = "cmdCreateCode";
            this.cmdCreateCode.Size = new System.Drawing.Size(96, 23);
            this.cmdCreateCode.TabIndex = 2;
            this.cmdCreateCode.Text = "生成代码";
            this.cmdCreateCode.Click += new System.EventHandler(this.cmdCreateCode_Click);
            // 
            // cboTemplate
            // 
            this.cboTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTemplate.Location = new System.Drawing.Point(72, 9);
            this.cboTemplate.Name = "cboTemplate";
            this.cboTemplate.Size = new System.Drawing.Size(248, 20);
            this.cboTemplate.TabIndex = 1;
            this.cboTemplate.SelectedIndexChanged += new System.EventHandler(this.cboTemplate_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "模板列表:";
            // 
            // tabVBA
            // 
            this.tabVBA.Controls.Add(this.txtScript);
            this.tabVBA.Controls.Add(this.panel3);
            this.tabVBA.Location = new System.Drawing.Point(4, 21);
            this.tabVBA.Name = "tabVBA";
            this.tabVBA.Size = new System.Drawing.Size(564, 478);
            this.tabVBA.TabIndex = 3;
            this.tabVBA.Text = "VBA";
            this.tabVBA.Visible = false;
            // 
            // txtScript
            // 
            this.txtScript.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtScript.Encoding = ((System.Text.Encoding)(resources.GetObject("txtScript.Encoding")));
            this.txtScript.Location = new System.Drawing.Point(0, 40);
            this.txtScript.Name = "txtScript";
            this.txtScript.ShowEOLMarkers = true;
            this.txtScript.ShowSpaces = true;
            this.txtScript.ShowTabs = true;
            this.txtScript.ShowVRuler = true;
            this.txtScript.Size = new System.Drawing.Size(564, 438);
            this.txtScript.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.cmdRun);
            this.panel3.Controls.Add(this.cmdCompilte);
            this.panel3.Controls.Add(this.cmdOutportScript);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(564, 40);
            this.panel3.TabIndex = 0;
            // 
            // cmdRun
            // 
            this.cmdRun.Location = new System.Drawing.Point(184, 8);
            this.cmdRun.Name = "cmdRun";
            this.cmdRun.TabIndex = 3;
            this.cmdRun.Text = "执行";
            this.cmdRun.Click += new System.EventHandler(this.cmdRun_Click);
            // 
            // cmdCompilte
            // 
            this.cmdCompilte.Location = new System.Drawing.Point(96, 8);
            this.cmdCompilte.Name = "cmdCompilte";
            this.cmdCompilte.TabIndex = 1;
            this.cmdCompilte.Text = "编译";
            this.cmdCompilte.Click += new System.EventHandler(this.cmdCompilte_Click);
            // 
            // cmdOutportScript
            // 
            this.cmdOutportScript.Location = new System.Drawing.Point(8, 8);
            this.cmdOutportScript.Name = "cmdOutportScript";
            this.cmdOutportScript.TabIndex = 0;
            this.cmdOutportScript.Text = "保存";
            this.cmdOutportScript.Click += new System.EventHandler(this.cmdOutportScript_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(224, 120);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 503);
            this.splitter1.TabIndex = 8;
            this.splitter1.TabStop = false;
            // 
            // myStatusBar
            // 
            this.myStatusBar.Location = new System.Drawing.Point(0, 623);
            this.myStatusBar.Name = "myStatusBar";
            this.myStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                            this.myStatuPanel,
                                                                                            this.myPnlInfo});
            this.myStatusBar.ShowPanels = true;
            this.myStatusBar.Size = new System.Drawing.Size(800, 22);
            this.myStatusBar.TabIndex = 6;
            this.myStatusBar.Text = "statusBar1";
            // 
            // myStatuPanel
            // 
            this.myStatuPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.myStatuPanel.Text = "状态";
            this.myStatuPanel.Width = 584;
            // 
            // myPnlInfo
            // 
            this.myPnlInfo.Text = "PellaZo";
            this.myPnlInfo.Width = 200;
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.Controls.Add(this.pnlScaleViewer);
            this.pnlToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolbar.Location = new System.Drawing.Point(0, 0);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(800, 120);
            this.pnlToolbar.TabIndex = 5;
            // 
            // pnlScaleViewer
            // 
            this.pnlScaleViewer.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlScaleViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlScaleViewer.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlScaleViewer.Location = new System.Drawing.Point(640, 0);
            this.pnlScaleViewer.Name = "pnlScaleViewer";
            this.pnlScaleViewer.Size = new System.Drawing.Size(160, 120);
            this.pnlScaleViewer.TabIndex = 0;
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.pnlPropertyList);
            this.pnlList.Controls.Add(this.splitter2);
            this.pnlList.Controls.Add(this.myTreeView);
            this.pnlList.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlList.Location = new System.Drawing.Point(0, 120);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(224, 503);
            this.pnlList.TabIndex = 7;
            // 
            // pnlPropertyList
            // 
            this.pnlPropertyList.AutoScroll = true;
            this.pnlPropertyList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPropertyList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPropertyList.Location = new System.Drawing.Point(0, 228);
            this.pnlPropertyList.Name = "pnlPropertyList";
            this.pnlPropertyList.Size = new System.Drawing.Size(224, 275);
            this.pnlPropertyList.TabIndex = 2;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.Location = new System.Drawing.Point(0, 224);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(224, 4);
            this.splitter2.TabIndex = 1;
            this.splitter2.TabStop = false;
            // 
            // myTreeView
            // 
            this.myTreeView.Dock = System.Windows.Forms.DockStyle.Top;
            this.myTreeView.HideSelection = false;
            this.myTreeView.ImageIndex = -1;
            this.myTreeView.Location = new System.Drawing.Point(0, 0);
            this.myTreeView.Name = "myTreeView";
            this.myTreeView.SelectedImageIndex = -1;
            this.myTreeView.Size = new System.Drawing.Size(224, 224);
            this.myTreeView.TabIndex = 0;
            // 
            // myProgress
            // 
            this.myProgress.Location = new System.Drawing.Point(624, 624);
            this.myProgress.Name = "myProgress";
            this.myProgress.Size = new System.Drawing.Size(144, 16);
            this.myProgress.TabIndex = 10;
            this.myProgress.Visible = false;
            // 
            // frmDesignerBase
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(800, 645);
            this.Controls.Add(this.myTab);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.myProgress);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.myStatusBar);
            this.Controls.Add(this.pnlToolbar);
            this.Name = "frmDesignerBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmDesignBase";
            this.Load += new System.EventHandler(this.Form_Load);
            this.myTab.ResumeLayout(false);
            this.tabDesign.ResumeLayout(false);
            this.tabCode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.myWeb)).EndInit();
            this.pnlCreateCode.ResumeLayout(false);
            this.tabVBA.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.myStatuPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myPnlInfo)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion

		/// <summary>
		/// Exposes the shared view controller to code outside the form.
		/// </summary>
		public DesignerViewControl Control {
            get
            {
                return this.myControl;
            }
		}

        /// <summary>
        /// Describes where one image list comes from. When UseResource is true, RootPath is
        /// prepended to each name by plain concatenation to form a manifest resource name, so
        /// "A.B." plus "x.bmp" gives "A.B.x.bmp". When it is false, RootPath is a folder joined
        /// with Path.Combine.
        /// </summary>
        public class ImageListLoadInfo
        {
            /// <summary>
            /// Restores the field defaults so the same object can describe another list.
            /// </summary>
            public void Clear()
            {
                this.RootPath = null;
                this.FileNames = null;
                this.UseResource = true;
            }
            public string RootPath = null;
            public string[] FileNames = null;
            public bool UseResource = true;

        }

		/// <summary>
		/// 加载图片列表
		/// </summary>
		/// <param name="ImgList"></param>
		/// <param name="info"></param>
		protected void LoadImageList(JalroRia.XImageList ImgList,ImageListLoadInfo info) {
			// The image key differs by mode: the full resource name when UseResource is true, the
			// bare file name otherwise.
			if(info.FileNames==null)
				return;
			if(info.UseResource) {
				foreach (string strFile in info.FileNames) {
					string strManifestResourceFile=info.RootPath+strFile;
					// GetType() is the runtime type, so resources are read from the subclass's
					// assembly. A missing name yields a null stream, which is passed to Add.
					ImgList.Add(strManifestResourceFile,this.GetType().Assembly.GetManifestResourceStream(strManifestResourceFile));
				}
			}
			else {
				foreach (string strFile in info.FileNames) {
					string strFullFileName=Path.Combine(info.RootPath,strFile);
					ImgList.Add(strFile,strFullFileName);
				}
			}

		}

		/// <summary>
		/// Resolves names against the program folder, not the current directory. Path.Combine
		/// returns vFileName unchanged if it is already rooted.
		/// </summary>
		protected string GetFullFileName(string vFileName) {
			return Path.Combine(Application.StartupPath,vFileName);
		}

		/// <summary>
		/// 从资源文件里面读取字符串
		/// </summary>
		/// <param name="args">
		/// string[0]: 资源文件的的名称，如果没有提供，则使用主文件的名称，不要写扩展名，*.resources将被自动加上
		/// 如果没有找到相应的资源文件，则Result[1]为二级目录，否则搜索资源文件里面的顶层值
		/// string[1]：资源的名称
		/// 返回对应的字符串,如果没有找到则返回"";
		/// </param>
		/// <returns>资源返回字符串</returns>
		protected string GetStringRes(params string[] args) {
			// Forwards to the AppResource singleton, which InitForm sets up with ResAppName.
			return AppResource.Instance.GetStringRes(args);
		}

		/// <summary>
		/// 状态
		/// </summary>
		public string Status {
			get {
				return this.myStatuPanel.Text;
			}
			set {
				this.myStatuPanel.Text=value;
			}
		}

		/// <summary>
		/// The message string is passed as the sender itself. A sender that is not a string throws
		/// InvalidCastException.
		/// </summary>
		private void myControl_StatusText(object sender,EventArgs e) {
			this.myStatuPanel.Text=(string) sender;
		}

		/// <summary>
		/// 按钮按下的时候
		/// </summary>
		/// <param name="toolbar"></param>
		/// <param name="button"></param>
		protected virtual void ButtonClick(JalroRia.XToolbar toolbar,JalroRia.XToolButton button) {
			try {
				myDesignDocument.EndLabelEdit();
				if(button.Group=="create" && button.IsPushButton)
					CreateButtonClick(toolbar,button);
				else
					CommandButtonClick(toolbar,button);
			}
			catch(Exception exp) {
				SystemDebug.Instance.SourceException=exp;
				SystemDebug.Instance.UserMessage="执行命令 "+button.Command+" 错误";
				SystemDebug.Instance.ExceptionMemberName="ButtonClick";
				SystemDebug.Instance.ShowErrorDialog();
			}

		}

		/// <summary>
		/// The using block disposes the dialog after it closes.
		/// </summary>
		protected virtual void ShowAbout() {
			using(dlgAbout dlg=new dlgAbout()) {
				dlg.AppName=myControl.AppName;
				dlg.AppIcon=this.Icon;
				dlg.Desc=AppResource.Instance.GetStringRes("about");
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// Like LoadImageList, this reads from the assembly of the runtime type, which is the
		/// subclass's assembly.
		/// </summary>
		protected System.IO.Stream GetResourceStream(string vName) {
			return this.GetType().Assembly.GetManifestResourceStream(vName);
		}

		/// <summary>
		/// MouseDragMove is cleared first, so only the "move" button can turn it back on, and only
		/// while that button is pushed. "point" ends creation mode. Any other command is passed to
		/// BeginCreateElement as the name of the element to create.
		/// </summary>
		protected virtual void CreateButtonClick(JalroRia.XToolbar toolbar,JalroRia.XToolButton button) {

			myDesignDocument.MouseDragMove=false;
			if(button.Command=="move")
				myDesignDocument.MouseDragMove=button.Pushed;
			else if(button.Command=="point")
				myDesignDocument.EndCreateElement();
			else
				myDesignDocument.BeginCreateElement(button.Command);
		}

		/// <summary>
		/// 命令按钮按下
		/// </summary>
		/// <param name="toolbar"></param>
		/// <param name="button"></param>
		protected virtual void CommandButtonClick(JalroRia.XToolbar toolbar,JalroRia.XToolButton button) {
			string strCommand=button.Command;
			// A command such as "vbs:DoIt" calls the script method "DoIt".
			if(strCommand.StartsWith("vbs:")) {
				strCommand=strCommand.Substring(4);
				myDesignDocument.ExecuteScriptMethod(strCommand,null,null);
			}
			else {
				DesignerAction act=this.GetAction(button.Command);
				if (act != null)
				{
					// BoolValue takes the button's new pushed state before Execute, so toggle
					// actions see the current state.
					act.BoolValue = button.Pushed;
					act.Execute();
				}
			}
		}

		/// <summary>
		/// 执行命令
		/// </summary>
		/// <param name="vCommand"></param>
		/// <returns></returns>
		public bool HandleCommand(string vCommand) {
			// Runs a command string with no arguments.
			return HandleCommand(vCommand,null,null,null);
		}

		/// <summary>
		/// 执行命令
		/// </summary>
		/// <param name="vCommand"></param>
		/// <param name="Arg1"></param>
		/// <param name="Arg2"></param>
		/// <param name="Arg3"></param>
		/// <returns></returns>
		public virtual bool HandleCommand(string vCommand,object Arg1,object Arg2,object Arg3) {
			if(vCommand==null)
				return false;
			else if(vCommand.StartsWith("vbs:")) {
				vCommand=vCommand.Substring(4);
				myDesignDocument.ExecuteScriptMethod(vCommand,null,null);
				return true;
			}
			else {
                foreach (DesignerAction act in this.myActions)
                {
                    if (!act.Forbit && act.Enable && act.Name == vCommand)
                        act.Execute();
                }
				return true;
			}
		}

		/// <summary>
		/// Pops the script menu just below the "runscript" button, using that button's bounds
		/// relative to pnlToolbar.
		/// </summary>
		private void RunScript() {
			if(this.InitScriptMenu())
				this.myRunScriptMenu.Show(pnlToolbar,new Point(myToolbar.GetButton("runscript").Bounds.Left,myToolbar.GetButton("runscript").Bounds.Bottom));
		}

		/// <summary>
		/// 保存
		/// </summary>
		/// <param name="NewFileName"></param>
		/// <returns></returns>
		internal bool InnerSave(bool NewFileName) {
			DesignDocumentWriter writer=myDesignDocument.CreateWriter();
			if(writer==null) {
				this.Status="无法保存文件";
				return false;
			}
			string strFile=null;
			// The dialog appears for Save As, or when the document has never had a file name.
			if(NewFileName || StringFormatHelper.IsBlankString(myDesignDocument.FileName)) {
				SaveFileDialog dlg=new SaveFileDialog();
				try {
					dlg.CheckPathExists=true;
					dlg.OverwritePrompt=true;
					dlg.Filter=writer.GetFileFilter();
					if(dlg.ShowDialog()==DialogResult.OK)
						strFile=dlg.FileName;
					else
						return false;
				}
				finally {
					if(dlg!=null)
						dlg.Dispose();
				}
			}
			else
				strFile=myDesignDocument.FileName;
			// The code-tab paths set ForXSLTFlag to true, so it is cleared here before writing.
			myDesignDocument.ForXSLTFlag=false;
			if(writer.Save(strFile)) {
				myDesignDocument.Modified=false;
				myDesignDocument.FileName=strFile;
				this.Status="成功保存文档 "+strFile;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// 创建新文件
		/// </summary>
		/// <returns></returns>
		public bool NewFile() {

			// Returns false, leaving the document untouched, if the user cancels the save prompt
			// or the save fails.
			if(QuerySave()) {
				// No removed element may stay current: the Title change below updates the tree
				// node of the current one.
				myDesignDocument.SetCurrentObject(myDesignDocument);
				myDesignDocument.Clear();
				myDesignDocument.FixBounds(true);

				myDesignDocument.Desc="新增文档";
				myDesignDocument.Title="新增文档";
				// After the Title, whose setter marks the document changed.
				myDesignDocument.Modified=false;
				myDesignDocument.PreviewInvalidate=true;
				// The caption comes from the Title set above, even though FileName is cleared only
				// after this refresh.
				RefreshView();
				myDesignDocument.FileName=null;
				ResetPropertyList();
				SetDesignerTab();

				return true;
			}
			else
				return false;
		}

		public virtual void RefreshTreeView() {
			myTreeView.RefreshView();
		}

		/// <summary>
		/// True means the caller may go ahead. An unmodified document returns true with no prompt.
		/// "Yes" returns InnerSave's result, so cancelling the file dialog also stops the caller.
		/// </summary>
		protected bool QuerySave() {
			if(myDesignDocument.Modified) {
				switch(MessageBox.Show(null,"文档内容已改变,是否保存?","系统提示",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)) {
					case DialogResult.Cancel:
						return false;
					case DialogResult.Yes:
						return InnerSave(false);
					case DialogResult.No:
						return true;
				}
			}
			return true;
		}

		/// <summary>
		/// The default leaves FileNames null, so no toolbar images are loaded unless a subclass
		/// fills info.
		/// </summary>
		protected virtual void GetToolImageListLoadInfo(ImageListLoadInfo info) {
        }

        /// <summary>
        /// Same default for the application image list.
        /// </summary>
        protected virtual void GetAppImageListLoadInfo(ImageListLoadInfo info) { }

		/// <summary>
		/// Subclass-supplied base name, used for the ".vbs" script file name, AppResource.AppName
		/// and the product name.
		/// </summary>
		protected virtual string ResAppName {
			get {
				return null;
			}
		}

		/// <summary>
		/// 初始化文档
		/// </summary>
		protected virtual void InitDesignDocument() {

		}

		/// <summary>
		/// 获取设计图标
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public virtual int GetImageIndex(DesignElement element) {
			// Icon lookup is delegated to the document. Overrides can change which index a tree
			// node gets.
			return myDesignDocument.GetImageIndex(element);
		}

		/// <summary>
		/// 刷新节点
		/// </summary>
		/// <param name="myTreeNode"></param>
		/// <param name="element"></param>
		protected virtual bool RefreshTreeNode(TreeNode myTreeNode,DesignElement element) {
			myTreeNode.ImageIndex=GetImageIndex(element);
			myTreeNode.SelectedImageIndex=myTreeNode.ImageIndex;
			myTreeNode.Text=element.LabelText;
			return true;
		}

		/// <summary>
		/// The scale viewer is refreshed only while its panel is visible. When ChangeMode is 0, the
		/// "point" button is pushed again. A change to the document itself updates the caption.
		/// </summary>
		protected virtual void myDocument_OnChange(DesignDocument document,DesignElement element,int ChangeMode) {
			if(pnlScaleViewer.Visible)
				myScaleViewer.RefreshView();
			if(ChangeMode==0) {
				myToolbar.SetPushed("point",true);
				myToolbar.UpdateButtonState();
			}
			if(element==document)
				this.Text=myControl.FormCaption;
		}

		/// <summary>
		/// 重新设置属性列表
		/// </summary>
		public void ResetPropertyList() {
			myPropertyList.ReSetObject();
		}


		protected virtual void myDocument_OnCurrentChanged(object sender,EventArgs e) {
            // For each toolbar button, the first action with the same name decides its state. A
            // forbidden or disabled action disables the button. Otherwise the button is enabled,
            // and a push button copies the action's Pushed value. Buttons with no matching action
            // keep their state.
            foreach (XToolButton toolButton in myToolbar.AllButtons)
                foreach (DesignerAction action in myActions)
                    if (action.Name == toolButton.Command)
                    {
						if(action.Forbit || !action.Enable)
							toolButton.Enable=false;
						else {
							if(!toolButton.Enable)
								toolButton.Enable=true;
							if(toolButton.IsPushButton)
								toolButton.Pushed=action.Pushed;
						}
                        break;
                    }

			// The toolbar is repainted once, after all buttons have been updated.
			myToolbar.UpdateButtonState();
		}

		/// <summary>
		/// Refreshes the caption, the canvas, the tree and the scale viewer, in that order.
		/// </summary>
		public virtual void RefreshView() {
			UpdateFormText();
			this.ctlDesign.Refresh();
			this.myTreeView.RefreshView();
			this.myScaleViewer.RefreshView();
		}

		/// <summary>
		/// The default of null means AfterLoad only refreshes the view and loads no demo file.
		/// </summary>
		protected virtual string GetDemoFileName() {
			return null;
		}

		/// <summary>
		/// Clears and rebuilds the menu on each call, with one item per script method. The item
		/// Text is the method name that InvokeScriptMethodMenu_Click invokes. If the script is not
		/// compiled, it shows an alert and returns false, and callers then skip showing the menu.
		/// </summary>
		protected bool InitScriptMenu() {
			if(myDesignDocument.VBAElement.Engine.IsCompiled) {
				this.myRunScriptMenu.MenuItems.Clear();
				foreach (MethodInfo info in myDesignDocument.VBAElement.Engine.GetScriptMethods()) {
					MenuItem item=new MenuItem(info.Name);
					item.Click+=new EventHandler(this.InvokeScriptMethodMenu_Click);
					this.myRunScriptMenu.MenuItems.Add(item);
				}
				return true;
			}
			else {
				this.myControl.Alert(GetStringRes("scriptnotcompilte"),false);
				return false;
			}
		}

		/// <summary>
		/// All form setup happens here rather than in the constructor.
		/// </summary>
		protected virtual void Form_Load(object sender,EventArgs e) {
			InitForm();
		}

		/// <summary>
		/// 显示进度条
		/// </summary>
		/// <param name="intValue"></param>
		/// <param name="intTotal"></param>
		public void ShowProgress(int intValue,int intTotal) {
			if(!myProgress.Visible) {
				myProgress.Left=this.myStatusBar.Left+this.myStatuPanel.Width;
				myProgress.Top=this.myStatusBar.Top+3;
				myProgress.Width=this.myPnlInfo.Width;
				myProgress.Visible=true;
			}
			myProgress.Maximum=intTotal;
			myProgress.Value=intValue;
		}

		/// <summary>
		/// 隐藏进度条
		/// </summary>
		public void HideProgress() {
			myProgress.Visible=false;
		}

		/// <summary>
		/// The object returned here becomes the script engine's WindowObject. Overrides can supply
		/// their own window object.
		/// </summary>
		protected virtual DesignerVBAWindow CreateVBAWindow() {
			return new DesignerVBAWindow(this);
		}
		
		/// <summary>
		/// Template 0 shows the document XML; the others are XSLT files beside the program.
		/// </summary>
		protected virtual void cmdCreateCode_Click(object sender,EventArgs e) {
			if(cboTemplate.SelectedIndex==0)
				ShowSourceCode(myDesignDocument);
			else {
				myDesignDocument.ForXSLTFlag = true;
				// The template file is "<combo text>.xsl" in the program folder. A failed
				// transform passes null, which ShowCreatedCode reports as an error.
				ShowCreatedCode(myTransform.LoadAndTransform(GetFullFileName(cboTemplate.Text+".xsl")) ? myTransform.Result : null,null);
			}
		}


		/// <summary>
		/// Creates a root element named after the element's TagName and lets the element write
		/// itself into it.
		/// </summary>
		protected System.Xml.XmlDocument CreateXMLDoc(ZenviVio.DesignElement element) {
			XmlDocument xmldoc=new XmlDocument();
			xmldoc.AppendChild(xmldoc.CreateElement(element.TagName));
			element.ToXML(xmldoc.DocumentElement);
			return xmldoc;
		}

		protected virtual void ShowSourceCode(ZenviVio.DesignElement element) {
			this.myDesignDocument.ForXSLTFlag=true;
			// A null stylesheet path gives the plain document XML shown for template 0. On
			// failure, the tab is left unchanged.
			if(myTransform.LoadAndTransform(null)) {
				myText.SetHighlighting("XML");
				this.myText.Visible=true;
				this.myWeb.Visible=false;
				this.myText.Text=myTransform.Result;
				myText.Focus();
				this.Status=GetStringRes("createcodealert",myTransform.Result.Length.ToString());
				this.cmdSaveCode.Enabled=true;
			}
		}

		/// <summary>
		/// Empty or null text clears the editor, shows an error status and disables saving.
		/// Otherwise the output is shown and saving is enabled.
		/// </summary>
		protected virtual void ShowCreatedCode(string strText,string Highlightmode) {
			if(strText==null || strText.Length==0) {
				this.myWeb.Visible=false;
				this.myText.Visible=true;
				myText.SetHighlighting("");
				this.myText.Text="";
				myText.Focus();
				this.Status=GetStringRes("createcodeerr");
				this.cmdSaveCode.Enabled=false;
			}
			else {
				// When the "view_as_html" marker appears anywhere in the text, the transformer's
				// Result is written to "temp.html" in the program folder and shown in the browser.
				if(strText.IndexOf("view_as_html")>=0) {
					string fileName=Path.Combine(Application.StartupPath,"temp.html");
					myTransform.SaveResult(fileName);
					this.myWeb.Visible=true;
					this.myText.Visible=false;
					object o=null;
					// The optional COM Navigate arguments are all passed as the same null
					// reference.
					this.myWeb.Navigate(fileName,ref o,ref o,ref o,ref o);
					myWeb.Focus();
				}
				else {
					// An explicit mode wins. Otherwise the markers are checked in order: VBNET,
					// then C#, then XML. Text containing both "[%C#%]" and "[%XML%]" is
					// highlighted as C#.
					if(Highlightmode!=null)
						myText.SetHighlighting(Highlightmode);
					else if(strText.IndexOf("[%VBNET%]")>=0)
						myText.SetHighlighting("VBNET");
                    else if (strText.IndexOf("[%C#%]") >= 0)
                        myText.SetHighlighting("C#");
					else if(strText.IndexOf("[%XML%]")>=0)
						myText.SetHighlighting("XML");
					else
						myText.SetHighlighting("");
					this.myText.Text=strText;
					this.myWeb.Visible=false;
					this.myText.Visible=true;
					myText.Focus();
				}
				this.Status=GetStringRes("createcodealert",strText.Length.ToString());
				this.cmdSaveCode.Enabled=true;
			}
		}

		private void cmdOutportScript_Click(object sender,System.EventArgs e) {
			// Writes the editor text back to the script file that InitForm loaded. It does not
			// compile.
			FileHelper.SaveAnsiFile(this.GetFullFileName(this.ResAppName+".vbs"),this.txtScript.Text);
		}

		/// <summary>
		/// Unlike the silent compile at startup, this path shows success and failure alerts, plus
		/// any thrown exception in full.
		/// </summary>
		private void cmdCompilte_Click(object sender,System.EventArgs e) {
			try {
				CompiliteScript(true);
			}
			catch(Exception exp) {
				myControl.Alert("编译错误\r\n"+exp.ToString(),true);
			}
		}

		private void CompiliteScript(bool bolAlert) {
			PellaZoVBA.PellaZoVBAElement vbaElement=myDesignDocument.VBAElement;
			// The editor text is copied into the VBA element before StartScript compiles it. A
			// successful compile marks the document modified because the script belongs to it.
			vbaElement.SourceText=this.txtScript.Text;
			if(vbaElement.StartScript()) {
				this.myDesignDocument.Modified=true;
				if(bolAlert)
					myControl.Alert(GetStringRes("compilteok"),false);
			}
			else if(bolAlert)
				myControl.Alert("编译错误\r\n"+vbaElement.Engine.CompileMessage,true);
		}

		/// <summary>
		/// Shows the script menu just below the Run button.
		/// </summary>
		private void cmdRun_Click(object sender,EventArgs e) {
			if(InitScriptMenu())
				this.myRunScriptMenu.Show(cmdRun,new Point(0,cmdRun.Height));
		}


		/// <summary>
		/// The menu item's text is used as the script method name.
		/// </summary>
		private void InvokeScriptMethodMenu_Click(object sender,EventArgs e) {
			try {
				MenuItem item=(MenuItem) sender;
				this.myDesignDocument.ExecuteScriptMethod(item.Text,null,null);
			}
			catch(Exception exp) {
				myControl.Alert(GetStringRes("scripterror",exp.ToString()),true);
			}
		}

		/// <summary>
		/// Same as cmdRun_Click, but at a caller-chosen control and point.
		/// </summary>
		protected void PopupScriptMenu(Control ctl,Point p) {
			if(InitScriptMenu())
				this.myRunScriptMenu.Show(ctl,p);
		}

		private void cboTemplate_SelectedIndexChanged(object sender,EventArgs e) {
			// Changing the template regenerates the output at once.
			this.cmdCreateCode_Click(null,null);
		}

		private void cmdSaveCode_Click(object sender,System.EventArgs e) {
			using(SaveFileDialog dlg=new SaveFileDialog()) {
				dlg.CheckPathExists=true;
				dlg.OverwritePrompt=true;
				if(dlg.ShowDialog(this)==DialogResult.OK) {
					// Writes the transformer's last Result, not the editor text.
					myTransform.SaveResult(dlg.FileName);
					this.Status=GetStringRes("savecodealert",dlg.FileName);
				}
			}
		}

		

		/// <summary>
		/// Applies the same setup the main toolbar gets in InitForm to another toolbar and panel.
		/// The parameter shadows the field, so only the passed toolbar is changed.
		/// </summary>
		protected void InitToolbar(JalroRia.XToolbar myToolbar,string strName,System.Windows.Forms.Panel pnl) {
			myToolbar.BindControl=pnl;
			myToolbar.ImageList=imgToolbar;
			myToolbar.ToolTip=this.myTooltip;
			myToolbar.AutoResize=true;
			myToolbar.BackColor=StringConvertHelper.ToColorValueAbs("#93D0CB");
			myToolbar.FromXML(AppResource.Instance.GetToolBarsElement(strName));
			myToolbar.RefreshSize();
			pnl.Height=myToolbar.ViewBounds.Height+2;
		}

		protected virtual void myTab_SelectedIndexChanged(object sender,EventArgs e) {
			// Focuses the first child of the selected tab. On the code tab this is always myText,
			// even while the browser is the visible control.
			if(myTab.SelectedTab.Controls.Count>0)
				myTab.SelectedTab.Controls[0].Focus();
		}
		internal void SetDesignerTab() {
			// Used by NewFile to return to the design tab after a reset.
			myTab.SelectedTab=tabDesign;
		}

		/// <summary>
		/// Empty hook, raised by myPropertyList after it takes a new object.
		/// </summary>
		protected virtual void myPropertyList_AfterSetOject(object sender,EventArgs e) {
        }
	}
}
