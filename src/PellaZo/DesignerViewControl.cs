/*
 * Connects a design document, a tree view that mirrors its element hierarchy and a property list
 * that edits the current element, and adds file commands (new, open, reopen, save, save as, image
 * export) that show dialogs and status messages. Assigning the Document, TreeView and PropertyList
 * properties moves the handler delegates made in the constructor from the old object to the new
 * one. Document change events update tree nodes and the property list, tree selection sets the
 * document's current object, and property edits are loaded back into the element. The shared
 * bolRunning flag is raised while one side pushes a selection into the other, so the echoed event
 * does not feed back. Document must be assigned before the file commands or FormCaption run, as
 * they use it without a null check.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using ZenviVio;
using TalvaRia;
using TalneRia;

namespace PellaZo
{
    /// <summary>
    /// Derives from no base class; the tree view, document and property list it works on are all
    /// supplied through its properties.
    /// </summary>
    public class DesignerViewControl
    {
        /// <summary>
        /// These delegates are created once in the constructor, so the same instance can be removed
        /// with -= when a property is given a new object.
        /// </summary>
        protected TreeViewEventHandler _AfterSelect;
        protected NodeLabelEditEventHandler _AfterLabelEdit;
        protected OnChangeDelegate _OnChange;
        protected EventHandler _OnCurrentChanged;
        protected PropertyListItemHandler _ValueChanged;

        protected EventHandler _ScollPositionChanged;
        protected EventHandler _DocumentScroll;

        public event EventHandler StatusText;

        /// <summary>
        /// Passes the message as the sender and null as the EventArgs, so a handler must cast
        /// sender to string to read it. Nothing happens when no handler is attached.
        /// </summary>
        public void SetStatusText(string txt)
        {
            if (this.StatusText != null)
                this.StatusText(txt, null);

        }
        /// <summary>
        /// Lists the files in the application's startup directory that match strPattern, without
        /// their extensions, after one fixed first entry that is always selected. With three
        /// matching files the box holds four items and the file at position i is item i+1; with
        /// none only the fixed entry remains.
        /// </summary>
        public void FillTemplateList(ComboBox cbo, string strPattern)
        {
            string[] files = Directory.GetFiles(Application.StartupPath, strPattern);
            cbo.Items.Clear();
            cbo.Items.Add("查看XML");
            foreach (string f in files)
                cbo.Items.Add(Path.GetFileNameWithoutExtension(f));
            cbo.SelectedIndex = 0;
        }

        #region Designer的基本操作
        /// <summary>
        /// A null or blank name means no path is known yet, which makes InnerSave show the save
        /// dialog even for a plain SaveFile.
        /// </summary>
        private string strFileName = null;
        public string FileName
        {
            get { return strFileName; }
            set { strFileName = value; }
        }

        private string strAppName = "设计器";
        public string AppName
        {
            get { return strAppName; }
            set { strAppName = value; }
        }



        /// <summary>
        /// Error selects the warning icon and appends a suffix to the caption; otherwise the
        /// information icon and the plain AppName caption are used.
        /// </summary>
        public void Alert(string msg, bool Error)
        {
            if (Error)
                MessageBox.Show(null, msg, strAppName + "-系统错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
                MessageBox.Show(null, msg, strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// True only when the user clicks Yes; No or closing the box gives false.
        /// </summary>
        public bool ConFirm(string msg)
        {
            return MessageBox.Show(null, msg, strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// 获取窗体标题
        /// </summary>
        public string FormCaption
        {
            get
            {
                // Precedence is the document title, then the file name, then a fixed new-document
                // text, each followed by AppName.
                if (StringFormatHelper.HasContent(myDocument.Title))
                    return myDocument.Title + " - " + strAppName;
                else if (StringFormatHelper.HasContent(strFileName))
                    return strFileName + " - " + strAppName;
                else
                    return "新建文档 - " + strAppName;
            }
        }

        /// <summary>
        /// Pairs of description|pattern separated by bars, the format the file dialogs' Filter
        /// property expects.
        /// </summary>
        protected string strOpenFilter = "XML文件|*.xml|所有文件|*.*";
        /// <summary>
        /// 打开文件对话框的查找模式串
        /// </summary>
        public string OpenFilter
        {
            get { return strOpenFilter; }
            set { strOpenFilter = value; }
        }

        #region 保存
        /// <summary>
        /// Raised only after the writer reports a successful save, never on cancel or failure.
        /// </summary>
        public event EventHandler AfterSaveFile;

        /// <summary>
        /// 保存文件
        /// </summary>
        public bool SaveFile()
        {
            return InnerSave(false);
        }
        /// <summary>
        /// 另存文件
        /// </summary>
        public bool SaveAs()
        {
            return InnerSave(true);
        }
        /// <summary>
        /// With NewFileName true the dialog always appears; with false it appears only when no file
        /// name is stored. Cancelling the dialog returns false before any state is changed.
        /// </summary>
        private bool InnerSave(bool NewFileName)
        {
            DesignDocumentWriter writer = myDocument.CreateWriter();
            // A document that supplies no writer cannot be saved; the status text reports it and
            // false is returned.
            if (writer == null)
            {
                SetStatusText("无法保存文件");
                return false;
            }
            string fn = null;
            if (NewFileName || StringFormatHelper.IsBlankString(strFileName))
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.CheckPathExists = true;
                    dlg.OverwritePrompt = true;
                    // The dialog's filter comes from the writer, so the offered file types depend
                    // on the document.
                    dlg.Filter = writer.GetFileFilter();
                    if (dlg.ShowDialog() == DialogResult.OK)
                        fn = dlg.FileName;
                    else
                        return false;
                }
            }
            else
            {
                fn = strFileName;
            }
            // The stored name is cleared before the write, so if Save returns false FileName stays
            // null and the next SaveFile opens the dialog again.
            strFileName = null;
            myDocument.ForXSLTFlag = false;
            if (writer.Save(fn))
            {
                // After a successful write the document is marked unmodified and both the document
                // and this control take the chosen path.
                myDocument.Modified = false;
                myDocument.FileName = fn;
                strFileName = fn;
                if (AfterSaveFile != null)
                    AfterSaveFile(this, null);
                SetStatusText("成功保存文档 " + strFileName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        public string SaveImage()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.OverwritePrompt = true;
                dlg.CheckPathExists = true;
                dlg.Filter = "PNG图片|*.png|EMF文件|*.emf";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Design mode is switched off so the exported image is drawn in its non-design
                    // appearance. It is switched back on however the method leaves.
                    myDocument.DesignMode = false;
                    string fn = dlg.FileName;
                    // Only an extension equal to exactly PNG or EMF leads to a write; any other
                    // value falls through to the failure message.
                    string ext = FileHelper.GetExtension(fn);
                    SetStatusText("正在保存图片文件 " + fn);
                    try
                    {
                        if (ext == "PNG")
                        {
                            Bitmap mBmp = myDocument.CreateBMP(1, 10);
                            // A null bitmap skips the save; since the extension cannot also be
                            // EMF, the method ends with the failure message.
                            if (mBmp != null)
                            {
                                mBmp.Save(fn, System.Drawing.Imaging.ImageFormat.Png);
                                // The return inside the try block still runs the finally block, so
                                // design mode is restored after a successful export too.
                                mBmp.Dispose();
                                return fn;
                            }
                        }
                        if (ext == "EMF")
                        {
                            // The method returns fn only when the metafile was written.
                            FileStream mOutStream = new FileStream(fn, FileMode.Create, FileAccess.Write);
                            // The stream is closed before the result is checked, so the file
                            // handle is released whether or not the metafile was written.
                            bool bolSaved = myDocument.CreateMetaImage(mOutStream);
                            mOutStream.Close();
                            if (bolSaved)
                                return fn;
                        }
                    }
                    finally
                    {
                        myDocument.DesignMode = true;
                    }
                    SetStatusText("未能保存图片文件 " + fn);
                }
            }
            return null;
        }

        #endregion

        #region 打开

        public event EventHandler AfterOpenFile;

        /// <summary>
        /// Lets other code in the same assembly raise AfterOpenFile without repeating the null
        /// check.
        /// </summary>
        internal void OnAfterOpenFile()
        {
            if (this.AfterOpenFile != null)
                this.AfterOpenFile(this, null);
        }


        /// <summary>
        /// Shows an open dialog filtered by the document's reader, loads the chosen file into the
        /// document, clears Modified, makes the document itself the current object and raises
        /// AfterOpenFile. Returns false if the document has no reader or the dialog is cancelled;
        /// it does not ask to save pending changes first.
        /// </summary>
        public bool OpenFile()
        {
            DesignDocumentReader reader = myDocument.CreateReader();
            if (reader == null)
            {
                SetStatusText("无法加载任何文件");
                return false;
            }
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.CheckFileExists = true;
                dlg.Filter = reader.GetFileFilter();
                dlg.ReadOnlyChecked = false;
                dlg.ShowReadOnly = false;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The chosen path is not stored here, so FileName stays null after opening
                    // unless an AfterOpenFile handler sets it; a later SaveFile then prompts for a
                    // name.
                    strFileName = null;
                    string fn = dlg.FileName;
                    string ext = FileHelper.GetExtension(fn);
                    SetStatusText("正在加载文档 " + fn);
                    // The reader is tied to this document before Load so the loaded content goes
                    // into it.
                    reader.Document = myDocument;
                    reader.Load(dlg.FileName);
                    SetStatusText("成功加载文档 " + fn);
                    myDocument.Modified = false;
                    myDocument.SetCurrentObject(myDocument);
                    if (this.AfterOpenFile != null)
                        this.AfterOpenFile(this, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does the same load for any document without an instance: no status text, no
        /// current-object reset and no AfterOpenFile event.
        /// </summary>
        public static bool OpenFile(DesignDocument myDocument)
        {
            DesignDocumentReader reader = myDocument.CreateReader();
            if (reader == null)
            {
                return false;
            }
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.CheckFileExists = true;
                dlg.Filter = reader.GetFileFilter();
                dlg.ReadOnlyChecked = false;
                dlg.ShowReadOnly = false;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string fn = dlg.FileName;
                    string ext = FileHelper.GetExtension(fn);
                    reader.Document = myDocument;
                    reader.Load(dlg.FileName);
                    myDocument.Modified  = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 重载入文件
        /// </summary>
        public bool ReOpenFile()
        {
            if (StringFormatHelper.HasContent(strFileName))
            {

                DesignDocumentReader reader = myDocument.CreateReader();
                if (reader == null)
                {
                    SetStatusText("无法加载任何文件");
                    return false;
                }

                reader.Load(strFileName);
                myDocument.Modified = false;
                if (AfterOpenFile != null)
                    AfterOpenFile(this, null);
                return true;

            }
            return false;
        }

        #endregion

        #region 新建
        public event EventHandler AfterNewFile;

        /// <summary>
        /// Runs QuerySave first, so a cancelled prompt or a failed save leaves the document
        /// untouched and returns false. Otherwise it empties the document, resets its description
        /// and title, rebuilds the tree, forgets the file name and raises AfterNewFile.
        /// </summary>
        public bool NewFile()
        {
            if (QuerySave())
            {
                myDocument.Clear();
                myDocument.Modified = false;
                myDocument.FixBounds(true);
                myDocument.Desc = "新增文档";
                // Setting Title makes FormCaption show this text rather than the fixed
                // new-document caption.
                myDocument.Title = "新增文档";
                myDocument.PreviewInvalidate = true;
                // The tree is rebuilt from the now empty document, leaving only the root node.
                RefreshTreeView();
                strFileName = null;
                if (this.AfterNewFile != null)
                    this.AfterNewFile(this, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// An unmodified document gives true at once. For a modified one: Yes returns SaveFile's
        /// result (false if its dialog is cancelled), No returns true so changes are discarded,
        /// Cancel returns false; any other result falls through to true.
        /// </summary>
        public bool QuerySave()
        {
            if (myDocument.Modified)
            {
                switch (MessageBox.Show(null, "文档内容已改变,是否保存?", "系统提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        return SaveFile();
                    case DialogResult.No:
                        return true;
                    case DialogResult.Cancel:
                        return false;
                    default:
                        break;
                }
            }
            return true;
        }
        #endregion

        #endregion

        #region 树状列表结构处理

        protected DesignTreeView myTreeView = null;
        protected DesignDocument myDocument = null;
        protected PropertyList myPropertyList = null;
        /// <summary>
        /// Re-entrancy guard for selection sync: while true, AfterSelect does not change the
        /// document's current object and OnCurrentChanged does not change the tree selection.
        /// </summary>
        protected bool bolRunning = false;
        /// <summary>
        /// Fills a tree node for an element and returns whether the node is kept; RefreshTreeView
        /// does nothing while it is null.
        /// </summary>
        public RefreshTreeNodeHandler OnRefreshTreeNode = null;

        /// <summary>
        /// The handlers are bound here before any document, tree or property list exists; those are
        /// attached later through the properties.
        /// </summary>
        public DesignerViewControl()
        {
            _AfterSelect = new TreeViewEventHandler(myTreeView_AfterSelect);
            _AfterLabelEdit = new NodeLabelEditEventHandler(myTreeView_AfterLabelEdit);
            _OnChange = new OnChangeDelegate(myDocument_OnChange);
            _OnCurrentChanged = new EventHandler(myDocument_OnCurrentChanged);
            _ValueChanged = new PropertyListItemHandler(myPropertyList_ValueChanged);

        }

        public PropertyList PropertyList
        {
            get { return this.myPropertyList; }
            set
            {
                // Assigning the same list again is ignored, which prevents a second subscription
                // of the same handler.
                if (this.myPropertyList != value)
                {
                    if (this.myPropertyList != null)
                        this.myPropertyList.ValueChanged -= _ValueChanged;
                    this.myPropertyList = value;
                    if (this.myPropertyList != null)
                        this.myPropertyList.ValueChanged += _ValueChanged;
                }
            }
        }

        public DesignTreeView TreeView
        {
            get { return this.myTreeView; }
            set
            {
                // Handlers move from the old tree to the new one; a null value just detaches them.
                if (this.myTreeView != value)
                {

                    if (this.myTreeView != null)
                    {
                        this.myTreeView.AfterSelect -= _AfterSelect;
                        this.myTreeView.AfterLabelEdit -= _AfterLabelEdit;
                    }
                    this.myTreeView = value;
                    if (this.myTreeView != null)
                    {
                        this.myTreeView.AfterSelect += _AfterSelect;
                        this.myTreeView.AfterLabelEdit += _AfterLabelEdit;
                    }
                }
            }
        }
        public DesignDocument Document
        {
            get { return this.myDocument; }
            set
            {
                // Change and current-object handlers move from the old document to the new one;
                // assigning the same document does nothing.
                if (this.myDocument != value)
                {
                    if (this.myDocument != null)
                    {
                        this.myDocument.OnChange -= _OnChange;
                        this.myDocument.OnCurrentChanged -= _OnCurrentChanged;
                    }
                    this.myDocument = value;
                    if (this.myDocument != null)
                    {
                        this.myDocument.OnChange += _OnChange;
                        this.myDocument.OnCurrentChanged += _OnCurrentChanged;
                    }
                }
            }
        }
        private void myTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nothing is selected, for example after the nodes are cleared, so there is no element
            // to make current.
            if (myTreeView.SelectedNode == null)
                #region
            {
                return;
            }
            #endregion

            // Skipped while this control is itself setting the selection, so a programmatic
            // selection is not turned back into a document change.
            if (!bolRunning)
                #region
            {
                bolRunning = true;
                // When the selection moves to another element, the selection inside the old
                // current object's parent is cleared before the new object becomes current.
                if (myDocument.CurrentObject != myTreeView.SelectedNode.Tag)
                {
                    if (myDocument.CurrentObject != null)
                        if (myDocument.CurrentObject.Parent != null)
                            myDocument.CurrentObject.Parent.ClearSelection();
                }
                // The tree node's Tag holds the element it shows; the element is then scrolled
                // into view.
                myDocument.SetCurrentObject(myTreeView.SelectedNode.Tag as DesignElement);
                (myTreeView.SelectedNode.Tag as DesignElement).ScrollToView();
                bolRunning = false;
            }
            #endregion
        }

        private void myTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {

        }

        public TreeNode GetTreeNode(DesignElement e)
        {
            // Searching starts at the first top-level node only; null is returned for no tree, an
            // empty tree or a null element.
            if (myTreeView == null || myTreeView.Nodes.Count == 0 || e == null)
                return null;
            else
                // 从第一层的根元素开始遍历查找下来
                return SubGetTreeNode(myTreeView.Nodes[0], e);
        }


        /// <summary>
        /// Depth-first search that compares each Tag with e by reference and returns the first hit.
        /// For root with children A (which holds A1) and B, searching B checks root, A, then A's
        /// subtree (A1), and only then B.
        /// </summary>
        public TreeNode SubGetTreeNode(TreeNode RootNode, DesignElement e)
        {
            if (RootNode.Tag == e)
                return RootNode;
            foreach (TreeNode mNode in RootNode.Nodes)
            {
                if (mNode.Tag == e)
                    return mNode;
                TreeNode mSubNode = SubGetTreeNode(mNode, e);
                if (mSubNode != null)
                    return mSubNode;
            }
            return null;
        }



        private void myDocument_OnChange(DesignDocument document, DesignElement element, int mode)
        {
            // A change with no element is ignored.
            if (element == null)
                return;
            // The int mode is cast to ChangeMode; Add and Delete update the tree for the element
            // passed in, while Edit works on the document's current object rather than on element.
            switch ((ChangeMode)mode)
            {
                case ChangeMode.Add:
                    myTreeView.AddElement(element);
                    break;
                case ChangeMode.Edit:
                    if (document.CurrentObject != null)
                    {
                        if (myPropertyList != null)
                        {
                            // The current object's values are written into the property items and
                            // the list redrawn, so the grid shows values changed outside it.
                            document.CurrentObject.SaveProperties(myPropertyList.Items);
                            myPropertyList.Refresh();
                        }
                        // Moving the node in the tree (a z-order change) drops the tree's selection;
                        // the guard keeps that from changing the document's current object.
                        bool bolOldRunning = bolRunning;
                        bolRunning = true;
                        myTreeView.UpdateElement(document.CurrentObject);
                        bolRunning = bolOldRunning;
                        // The node is looked up again after the update and relabelled through
                        // OnRefreshTreeNode.
                        TreeNode tn = myTreeView.GetNode(document.CurrentObject);
                        if (tn != null)
                            OnRefreshTreeNode(tn, document.CurrentObject);
                    }
                    break;
                case ChangeMode.Delete:
                    myTreeView.RemoveElement(element);

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Shows the new current object in the property list and, unless the tree caused the
        /// change, selects it in the tree. A null current object changes nothing, and any exception
        /// is shown in a message box instead of propagating to the caller.
        /// </summary>
        private void myDocument_OnCurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (myDocument.CurrentObject != null)
                {
                    if (myPropertyList != null)
                        myPropertyList.SetObject(myDocument.CurrentObject);
                    if (!bolRunning)
                    {
                        bolRunning = true;
                        myTreeView.SelectedElement = myDocument.CurrentObject;
                        bolRunning = false;
                    }
                }
            }
            catch (Exception ce)
            {
                MessageBox.Show(ce.ToString());
            }
        }

        /// <summary>
        /// 刷新树状视图
        /// </summary>
        public virtual void RefreshTreeView2()
        {
            if (myTreeView != null && myTreeView.SelectedNode != null)
            {
                bolRunning = true;
                bool isexpanded = myTreeView.SelectedNode.IsExpanded;
                DesignElement mElement = myTreeView.SelectedNode.Tag as DesignElement;
                RefreshTreeView();
                TreeNode tn = GetTreeNode(mElement);
                if (tn != null)
                {
                    myTreeView.SelectedNode = tn;
                    if (isexpanded)
                        tn.Expand();
                }
                bolRunning = false;
            }

        }
        /// <summary>
        /// 刷新树状视图
        /// </summary>
        public virtual void RefreshTreeView()
        {
            // All three must be present, otherwise the existing nodes are left unchanged.
            if (myTreeView == null || myDocument == null || OnRefreshTreeNode == null)
                return;
            myTreeView.Nodes.Clear();
            TreeNode RootNode = myTreeView.Nodes.Add("");
            // The root is labelled through the delegate, but its bool result is ignored, so the
            // root is always kept.
            OnRefreshTreeNode(RootNode, myDocument);
            RootNode.Tag = myDocument;
            RefreshSubTreeView(RootNode, myDocument);
            // Selecting the root fires AfterSelect, which makes the document the current object
            // unless bolRunning is already set, as it is in RefreshTreeView2.
            myTreeView.SelectedNode = RootNode;
            RootNode.Expand();
        }

        /// <summary>
        /// Rebuilds only the children of one container's node and selects the document's current
        /// object again; nothing happens if the container has no node.
        /// </summary>
        public virtual void RefreshTreeNode(DesignElementContainer element)
        {
            TreeNode cNode = GetTreeNode(element);
            if (cNode != null)
            {
                // Clearing the nodes drops the tree's selection; the guard keeps that from changing
                // the document's current object, and the current node is selected again.
                bolRunning = true;
                cNode.Nodes.Clear();
                RefreshSubTreeView(cNode, element);
                myTreeView.SelectedElement = myDocument.CurrentObject;
                bolRunning = false;
            }

        }

        /// <summary>
        /// For each item the Tag is set before the delegate runs so the delegate can read it. An
        /// item whose delegate returns false is left out together with all of its descendants; kept
        /// containers are filled recursively.
        /// </summary>
        protected virtual void RefreshSubTreeView(TreeNode RootNode, DesignElementContainer element)
        {
            TreeNode ChildNode;
            foreach (DesignElement item in element.Items)
            {
                ChildNode = new TreeNode();
                ChildNode.Tag = item;
                if (OnRefreshTreeNode(ChildNode, item))
                {
                    ChildNode.Tag = item;
                    RootNode.Nodes.Add(ChildNode);
                    if (item is DesignElementContainer)
                        RefreshSubTreeView(ChildNode, item as DesignElementContainer);
                }
            }
        }

        /// <summary>
        /// 刷新树状视图的文字标签
        /// </summary>
        public virtual void RefreshTreeText()
        {
            // BeginUpdate and EndUpdate hold back repainting while every label is rewritten, so
            // the tree is drawn once at the end.
            if (myTreeView != null)
            {
                myTreeView.BeginUpdate();
                RefreshSubTreeNodeText(myTreeView.Nodes);
                myTreeView.EndUpdate();
            }
        }

        protected virtual void RefreshSubTreeNodeText(TreeNodeCollection myNodes)
        {
            foreach (TreeNode item in myNodes)
            {
                // Nodes whose Tag is not a DesignElement keep their text, but their children are
                // still visited.
                if (item.Tag is DesignElement)
                    item.Text = (item.Tag as DesignElement).LabelText;
                if (item.Nodes.Count > 0)
                    RefreshSubTreeNodeText(item.Nodes);
            }
        }
        #endregion

        #region 	属性列表处理
        /// <summary>
        /// 属性更改处理
        /// </summary>
        private void myPropertyList_ValueChanged(PropertyList list, PropertyListItem item)
        {
            // Acts only when the edited item belongs to a DesignElement and the items report a
            // change. The element is invalidated, both flags are cleared, the items are loaded
            // into the element, and its tree node is relabelled. If loading set HasReadValue the
            // element's size is recomputed; if it set SetFlag the list is resized and redrawn. The
            // parent's layout and the document view are then updated, and any exception is
            // reported through Alert.
            try
            {
                DesignElement mElement = item.OwnerObject as DesignElement;
                if (mElement != null && list.Items.HasModified())
                {
                    mElement.Invalidate();
                    // Both flags are cleared before LoadProperties so that afterwards they show
                    // only what this load set.
                    list.Items.HasReadValue = false;
                    list.Items.SetFlag = false;

                    mElement.LoadProperties(list.Items);


                    TreeNode tn = GetTreeNode(mElement);
                    if (tn != null && OnRefreshTreeNode != null)
                        OnRefreshTreeNode(tn, mElement);
                    if (list.Items.HasReadValue)
                    {
                        mElement.Invalidate();
                        mElement.RefreshSize();
                        mElement.Invalidate();
                    }
                    // A change in this element's size or values can move its siblings, so the
                    // parent lays out its children again.
                    if (mElement.Parent != null)
                        mElement.Parent.ExecuteLayout();
                    myDocument.UpdateView();
                    if (list.Items.SetFlag)
                    {
                        list.RefreshSize();
                        list.Refresh();
                        // The flag is cleared after use so the next edit starts without it.
                        list.Items.SetFlag = false;
                    }

                }
            }
            catch (Exception ex)
            {
                Alert("设置属性错误\r\n" + ex.ToString(), true);
            }

        }

        #endregion

        #region 滚动条
        /// <summary>
        /// 重算设计区大小
        /// </summary>
        public void DesignPanel_Resize(object sender, EventArgs e)
        {
        }
        #endregion

    }
}
