/*
 * Shows a DataSourceDocument as a tree whose nodes hold their DataSourceElement in Tag, optionally
 * preceded by untagged variable nodes. Callers set OwnerDocument, then RootPath or RootElement,
 * then call RefreshView, and only then set RelationPath or SelectedElement, since both search the
 * built nodes. Relative paths are taken from the root element, which falls back to the whole
 * document. With EnableDragDrop on, dropping database table or field design elements onto an
 * element node adds child elements to the document and matching nodes to the tree.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DataSourceDom;
using TalneRia;
using System.Collections;
using DBStruct;
using System.Data.OleDb;
using ZenviVio;

namespace PellaZo.ReportDesigner
{
	/// <summary>
	/// DataSourceTreeView 的摘要说明。
	/// </summary>
	internal class DataSourceTreeView : System.Windows.Forms.TreeView
	{
		protected ValueTextCollection myVariables = null;

		public ValueTextCollection Variables
		{
			get
			{
				return myVariables;
			}
			set 
			{
				myVariables = value;
			}
		}
		protected DataSourceDocument myOwnerDocument = null;
		
		public DataSourceDocument OwnerDocument
		{
			get
			{
				return myOwnerDocument;
			}
			set
			{
				myOwnerDocument = value;
			}
		}
		protected DataSourceElement myRootElement = null;
		public DataSourceElement RootElement
		{
			get
			{
				return myRootElement;
			}
			set
			{
				myRootElement = value;
			}
		}
		/// <summary>
		/// Getting yields the root's full path, or null without a root; setting stores whatever the
		/// owner document's lookup returns and does nothing while that document is null.
		/// </summary>
		public string RootPath
		{
			get 
			{
				if (myRootElement != null)
					return myRootElement.FullPath;
				else 
					return null;
			}
			set
			{
				if (myOwnerDocument != null)
					myRootElement = myOwnerDocument.GetElementByFullPath(value);
			}
		}
		
		/// <summary>
		/// Getting returns the selected element's path relative to the root; setting selects the
		/// node of the element found at that relative path, and does nothing when the document is
		/// null or no element or node is found.
		/// </summary>
		public string RelationPath
		{
			get 
			{
				if (this.SelectedNode == null)
					return null;
				else
				{
					object tag = this.SelectedNode.Tag;
					DataSourceElement element = tag as DataSourceElement;
					// A null root is replaced by the whole document here, so reading this property
					// also sets RootElement.
					if (myRootElement == null)
						myRootElement = myOwnerDocument;
					return myOwnerDocument.GetPath(myRootElement,element);
				}
			}
			set
			{
				if (myOwnerDocument == null)
					return ;
				if (myRootElement == null)
					myRootElement = myOwnerDocument;
				DataSourceElement element = myOwnerDocument.GetElementByPath(myRootElement,value);
				if (element!=null)
				{
					TreeNode node = GetNode( element) ;
					if (node!=null)
						this.SelectedNode = node;
				}
			}
		}
		public DataSourceElement SelectedElement
		{
			get
			{
				if (this.SelectedNode == null)
					return null;
				else
				{
					object tag = this.SelectedNode.Tag;
					DataSourceElement element = (DataSourceElement) tag;
					return element;
				}
			}
			set
			{
				TreeNode node = GetNode( value) ;
				if (node!=null )
				{
					node.EnsureVisible();
					this.SelectedNode = node;
				}
			}
		}

		/// <summary>
		/// Searches every top-level node and its descendants, so the variable nodes listed first
		/// do not hide the data source tree; an empty tree yields null.
		/// </summary>
		public TreeNode GetNode( DataSourceElement element)
		{
			if (element == null)
				return null;
			foreach (TreeNode n in this.Nodes)
			{
				if (n.Tag == element)
					return n;
				TreeNode subnode = GetSubNode(n,element);
				if (subnode!=null)
					return subnode;
			}
			return null;
		}

		/// <summary>
		/// Depth-first pre-order search comparing tags by reference; returns the first match or
		/// null.
		/// </summary>
		protected TreeNode GetSubNode(TreeNode RootNode,DataSourceElement element)
		{
			TreeNode subnode;
			foreach (TreeNode n in RootNode.Nodes)
			{
				if (n.Tag == element)
					return n;
				subnode = GetSubNode(n,element);
				if (subnode!=null)
					return subnode;
			}
			return null;
		}
		
		public DataSourceTreeView()
		{
			this.Indent = 14;
			this.HideSelection = false;
			// Order matters: database.bmp becomes image 0 and table.bmp image 1, as GetImageIndex
			// expects.
			PellaZoImageList imglist = new PellaZoImageList();
			imglist.Add("database.bmp");
			imglist.Add("table.bmp");
			this.ImageList = imglist.CreateStdImageList();
		}

		/// <summary>
		/// Rebuilds all nodes: variable nodes first, then one node for RootElement or, if null, the
		/// whole document, then every descendant recursively; only that node is expanded.
		/// </summary>
		public void RefreshView()
		{
			// Nodes.Clear below removes the highlighted drag node, so its reference is dropped.
			myLastDragNode = null;
			DataSourceElement element = myRootElement;
			if (element == null)
				element = myOwnerDocument;
			this.Nodes.Clear();
			if (myVariables!=null)
			{
				foreach(string node in myVariables.Values)
					this.Nodes.Add(node);
			}
			TreeNode RootNode = this.Nodes.Add(element.Name);
			RootNode.Tag = element;
			RootNode.ImageIndex = GetImageIndex(element);
			RootNode.SelectedImageIndex = RootNode.ImageIndex;
			RefreshSubNode(RootNode,element.Items);
			RootNode.Expand();
		}

		protected void RefreshSubNode(TreeNode RootNode,ICollection elements)
		{
			TreeNode myNode;
			foreach(DataSourceElement element in elements)
			{
				myNode = RootNode.Nodes.Add(element.Name);
				myNode.Tag = element;
				RefreshTreeNode(myNode);
				RefreshSubNode(myNode,element.Items);
			}
		}

		/// <summary>
		/// Appends child nodes without clearing, so nodes already under RootNode stay.
		/// </summary>
		public void RefreshSubNode(TreeNode RootNode)
		{
			RefreshSubNode(RootNode,((DataSourceElement) RootNode.Tag).Items);
		}

		protected void RefreshTreeNode(TreeNode myNode)
		{
			DataSourceElement element = myNode.Tag as DataSourceElement ;
			if (element != null)
			{
				myNode.ImageIndex = GetImageIndex(element);
				myNode.SelectedImageIndex = myNode.ImageIndex;
				myNode.Text = element.Name;
			}
		}

		public void AddNode(TreeNode RootNode,DataSourceElement element)
		{
			TreeNode node = RootNode.Nodes.Add(element.Name);
			node.ImageIndex = GetImageIndex(element);
			node.SelectedImageIndex = node.ImageIndex;
			node.Tag = element;
			this.SelectedNode = node;
		}

		/// <summary>
		/// The document shows the database image (0); any other element shows the table image (1).
		/// </summary>
		public int GetImageIndex(DataSourceElement element)
		{
			if (element is DataSourceDocument)
				return 0;
			else
				return 1;
		}
		protected bool bolEnableDragDrop = false;
		public bool EnableDragDrop
		{
			get
			{
				return bolEnableDragDrop;
			}
			set
			{
				bolEnableDragDrop = value;
			}
		}
		/// <summary>
		/// Node painted with highlight colours during a drag, or null; restored by a move to
		/// another node, by OnDragLeave and by OnDragDrop.
		/// </summary>
		protected TreeNode myLastDragNode=null;
		/// <summary>
		/// Accepts only when dragging is enabled, the payload in the first listed format is a
		/// database table or field design element, and the pointer is over a node tagged with a
		/// DataSourceElement; it also moves the highlight to that node.
		/// </summary>
		protected bool  CanDragDrop(DragEventArgs dragevent)
		{
			if (! bolEnableDragDrop)
				return false;
			object data =dragevent.Data.GetData(dragevent.Data.GetFormats()[0]);
			DesignElement element = data as DesignElement;
			if (element == null )
				return false ;
			if (element is DesignDBTableElement || element is DesignDBFieldElement)
			{
				Point p = new Point(dragevent.X, dragevent.Y);
				p = this.PointToClient(p);
				TreeNode node =this.GetNodeAt(p) ;
				if (node!=null && node.Tag is DataSourceElement)
				{
					// Colours change only when the pointer reaches another node, so repeated
					// events on one node repaint nothing.
					if ( node != myLastDragNode)
					{
						if (myLastDragNode != null)
						{
							myLastDragNode.BackColor = SystemColors.Window;
							myLastDragNode.ForeColor = SystemColors.WindowText;
						}
						myLastDragNode = node;
						node.BackColor = SystemColors.Highlight;
						node.ForeColor = SystemColors.HighlightText;
					}
					return true;
				}
			}
			return false ;
		}
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if ( CanDragDrop(drgevent))
				drgevent.Effect = DragDropEffects.Move;
			else
				drgevent.Effect = DragDropEffects.None;
		}
		protected override void OnDragLeave(EventArgs  e)
		{

			if (myLastDragNode != null)
			{
				myLastDragNode.BackColor = SystemColors.Window;
				myLastDragNode.ForeColor = SystemColors.WindowText;
				myLastDragNode = null;
			}
		}
		
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if ( CanDragDrop(drgevent))
				drgevent.Effect = DragDropEffects.Move;
			else
				drgevent.Effect = DragDropEffects.None;
		}

		protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
		{
			gfbevent.UseDefaultCursors =true;
		}

		/// <summary>
		/// A name with any character below 32 or above 128 is used as given; otherwise a non-empty
		/// description replaces it. Either goes through FixXMLName with '_'. Example: name "AMT"
		/// with description "Amount" yields a name made from "Amount".
		/// </summary>
		private string GetFixName(string strName,string strDesc)
		{
			string str = strName;
			for (int i=0;i< str.Length;i++)
			{
				char ch = str[i];
				if (ch<32 || ch>128)
					return StringXMLHelper.FixXMLName(strName,'_') ;
			}
			if (StringFormatHelper.HasContent(strDesc))
				strName = strDesc;
			return StringXMLHelper.FixXMLName(strName,'_') ;
		}
		/// <summary>
		/// Reruns CanDragDrop as the target check, clears the highlight, then adds elements under
		/// the target node's element and mirrors them as tree nodes.
		/// </summary>
		protected override void  OnDragDrop(DragEventArgs dragevent)
		{
			if (CanDragDrop(dragevent))
			{
				Point p = new Point(dragevent.X, dragevent.Y);
				p = this.PointToClient(p);
				TreeNode node  = this.GetNodeAt(p);

				if (myLastDragNode != null)
				{
					myLastDragNode.BackColor = SystemColors.Window;
					myLastDragNode.ForeColor = SystemColors.WindowText;
					myLastDragNode = null;
				}
				DataSourceElement element;
				DataSourceElement child;
				TreeNode subnode;
				string strName;
				// The target node must carry a DataSourceElement; CanDragDrop rejects variable
				// nodes, so item is not null here.
				DataSourceElement item = node.Tag as DataSourceElement;
				DesignElement ele = dragevent.Data.GetData(dragevent.Data.GetFormats()[0]) as DesignElement;
				// A field becomes one child element named by GetFixName and bound to the field's
				// full name; the target node is expanded to show it.
				if ( ele is DesignDBFieldElement)
				{
					DesignDBFieldElement field = (DesignDBFieldElement) ele;
					strName = GetFixName(field.FName,field.Desc);
					element = item.Add(strName,field.FullName);
					subnode = new TreeNode("");
					subnode.Tag = element;
					RefreshTreeNode(subnode);
					node.Nodes.Add(subnode);
					node.Expand();
				}
				// A table becomes a child element with no bound name plus one grandchild per
				// field; the fields' full names, blanks removed, go to BuildSelectSQL for the new
				// element's SQL, and the new node is selected.
				if (ele is DesignDBTableElement)
				{
					DesignDBTableElement table = (DesignDBTableElement) ele;
					strName = GetFixName(table.TName,table.Desc);
					element = item.Add(strName,null);
					subnode = new TreeNode("");
					subnode.Tag = element;
					RefreshTreeNode(subnode);
					node.Nodes.Add(subnode);

					SingleStringCollection strings = new SingleStringCollection();
					foreach(DesignDBFieldElement field in ele.Items)
					{
						strings.Add(field.FullName);
						strName = GetFixName(field.FName,field.Desc);
						child = element.Add(strName,field.FullName);
						TreeNode subnode2 = new TreeNode("");
						subnode2.Tag = child;
						RefreshTreeNode(subnode2);
						subnode.Nodes.Add(subnode2);
						subnode.Expand();
					}
					strings.RemoveBlankString();
					element.SQL = ZaldeRex.SQLHelper.BuildSelectSQL(strings.ToArray());
					this.SelectedNode = subnode;
				}
				dragevent.Effect = DragDropEffects.Move;
				base.OnDragDrop(dragevent);
			}
		}

	}
}
