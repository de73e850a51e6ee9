/*
 * Shows a design document as a tree in which each node's Tag holds the DesignElement it stands
 * for, with the document at the root. RefreshView rebuilds the whole tree from Document, while
 * AddElement, UpdateElement, RemoveElement and ReLoadTreeNode patch single branches. All of them
 * locate nodes through GetNode, a depth-first search that compares Tags by reference.
 * RefreshSingleNode sets each element node's text, icon, tag and colour. Sibling node order is
 * expected to match each element's Index in its parent's Items.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using ZenviVio;

namespace PellaZo
{
    public class DesignTreeView : TreeView
    {
        protected ZenviVio.DesignDocument myDocument = null;

        public ZenviVio.DesignDocument Document
        {
            get { return myDocument; }
            set 
            { 
                myDocument = value;

                // A new image list is built on each assignment; assigning null leaves the previous
                // ImageList in place.
                if (myDocument != null && myDocument.ImageList != null)
                    this.ImageList = myDocument.ImageList.CreateStdImageList();
            }
        }

        //刷新文档的文档树
        public void RefreshView()
        {
            // Document must be set before this call. All nodes are dropped and rebuilt, and only
            // the root is expanded.
            this.Nodes.Clear();

            TreeNode RootNode=this.Nodes.Add(myDocument.LabelText);
            RootNode.Tag=myDocument;
            RootNode.ImageIndex = myDocument.GetImageIndex(myDocument);
            RootNode.SelectedImageIndex = RootNode.ImageIndex;

            RefreshTreeNode(myDocument,RootNode);

            RootNode.Expand();
        }
        //创建文档树
        public void RefreshTreeNode(DesignElementContainer element,TreeNode RootNode)
        {
            TreeNode myNode;

            // Recursing into containers makes the tree mirror the whole element hierarchy in Items
            // order.
            foreach(DesignElement item in element.Items)
            {
                myNode=new TreeNode(item.LabelText);

                RefreshSingleNode(myNode, item);

                RootNode.Nodes.Add(myNode);

                if(item is DesignElementContainer)
                    RefreshTreeNode(item as DesignElementContainer,myNode);
            }
        }

        //重新创建element的下级节点
        public void ReLoadTreeNode(DesignElementContainer element)
        {
            TreeNode myNode = GetNode(element);

            if (myNode != null)
            {
                // Only the children are rebuilt; the element's own node keeps its text and image.
                myNode.Nodes.Clear();

                RefreshTreeNode(element, myNode);
            }
        }       

        public TreeNode GetNode(DesignElement element)
        {
            // Returns null for a null element, for an empty tree, or when no node holds the
            // element.
            if ((element == null) || (this.Nodes.Count == 0))
                return null;

            return SubGetNode(this.Nodes, element);
        }

        public TreeNode SubGetNode(TreeNodeCollection vNodes, DesignElement element)
        {
            foreach (TreeNode I in vNodes)
            {
                // Tag is typed object, so == compares references and only the same element
                // instance matches.
                if (I.Tag == element)
                    return I;

                TreeNode child = SubGetNode(I.Nodes, element);
                if (child != null)
                    return child;
            }

            return null;
        }

        public TreeNode AddElement(DesignElement element)
        {
            // The parent must already have a node; otherwise nothing is added and null is
            // returned.
            TreeNode pNode = GetNode(element.Parent);

            if (pNode != null)
            {
                TreeNode myNode = new TreeNode(element.LabelText);

                RefreshSingleNode(myNode, element);

                // The last element is appended. Any other is inserted at its Index, which assumes
                // the existing siblings already follow Items order.
                if (element.Parent.Items.LastElement == element)
                    pNode.Nodes.Add(myNode);
                else
                    pNode.Nodes.Insert(element.Index, myNode);

                if (element is DesignElementContainer)
                    RefreshTreeNode((DesignElementContainer)element, myNode);

                return myNode;
            }
            else
                return null;
        }

        public TreeNode UpdateElement(DesignElement element)
        {
            TreeNode myNode = GetNode(element);

            if (myNode != null)
            {
                RefreshSingleNode(myNode, element);

                // After a reorder in the model, the node is moved to the element's new Index. The
                // root has no Parent and is never moved.
                if ((myNode.Parent != null) && (myNode.Index != element.Index))
                {
                    TreeNode pNode = myNode.Parent;
                    myNode.Remove();
                    
                    pNode.Nodes.Insert(element.Index, myNode);
                }

                return myNode;
            }
            else
                return null;
        }

        public void RefreshSingleNode(TreeNode myNode, DesignElement element)
        {
            myNode.Text = element.LabelText;
            myNode.ImageIndex = element.OwnerDocument.GetImageIndex(element);
            myNode.SelectedImageIndex = myNode.ImageIndex;
            myNode.Tag = element;

            // Hidden elements are greyed; Color.Empty gives a visible element the tree's default
            // colour again.
            if (!element.Visible)
                myNode.ForeColor = Color.DimGray;
            else
                myNode.ForeColor = Color.Empty;
        }

        public void RemoveElement(DesignElement element)
        {
            TreeNode myNode = GetNode(element);
            if (myNode != null)
                myNode.Remove();
        }

        public ZenviVio.DesignElement SelectedElement
        {
            get
            {
                if (this.SelectedNode == null)
                    return null;
                else
                    return (ZenviVio.DesignElement)this.SelectedNode.Tag;
            }
            set
            {
                // Elements without a node are ignored, and reselecting the current node does
                // nothing. EnsureVisible expands and scrolls to the node before it is selected.
                TreeNode node = this.GetNode(value);
                if ((node != null) && (this.SelectedNode != node))
                {
                    node.EnsureVisible();
                    this.SelectedNode = node;
                }
            }
        }

        public DesignTreeView()
        {
            // Keeps the selected node highlighted while the tree lacks focus.
            this.HideSelection = false;
            this.Indent = 14;
        }


        protected bool bolEnableDoDragDrop = false;

        public bool EnableDoDragDrop
        {
            get
            {
                return bolEnableDoDragDrop;
            }
            set
            {
                bolEnableDoDragDrop = value;
            }
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            // With dragging off, base.OnItemDrag is skipped too, so ItemDrag handlers are not
            // raised.
            if (bolEnableDoDragDrop)
            {
                TreeNode node = e.Item as TreeNode;

                // The drag carries the node's element, not the TreeNode.
                System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject(node.Tag);

                this.DoDragDrop(data, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);

                base.OnItemDrag(e);
            }
        }
    }
}
