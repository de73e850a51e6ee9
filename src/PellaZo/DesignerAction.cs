/*
 * Actions that a designer form runs, plus a collection that finds them by name. Each action holds
 * a name, enable and Forbit flags, a BoolValue, and references to the designer form, the toolbar
 * and a DesignDocument. The subclasses' Execute methods use the document and the form directly, so
 * both need to be set before Execute is called. Most actions work on the document's current object
 * or on its parent's selected items: they set borders, border colors, alignment and fonts. Others
 * open, save, export an image or start a new file. After a change they mark the document modified,
 * update the view and reset the form's property list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Printing;

using TalneRia;
using JalroRia;
using ZenviVio;


namespace PellaZo
{
	/// <summary>
	/// 设计器动作处理的接口
	/// </summary>
	public class DesignerAction
	{
		protected bool bolForbit = false;
		protected bool bolEnable = true;
		protected string strName = null;
		protected bool bolValue = false;
		/// <summary>
		/// The base Execute calls this delegate when it is set; the subclasses here override
		/// Execute and never call it.
		/// </summary>
		public ActionHandler Handler = null;

		protected frmDesignerBase myDesignerForm = null;
		protected XToolbar myToolbar = null;

		protected DesignDocument myDocument = null;

		public DesignerAction()
		{
		}
		public DesignerAction(string vName,ActionHandler vHandler)
		{
			strName = vName;
			Handler = vHandler;
		}

		public bool Forbit
		{
			get{return bolForbit;}
			set{bolForbit = value;}
		}

		public virtual bool Enable
		{
			get{return bolEnable;}
			set{bolEnable = value;}
		}

		public string Name
		{
			get{return strName;}
			set{strName = value;}
		}

		public bool BoolValue
		{
			get{return bolValue;}
			set{bolValue= value;}
		}

		/// <summary>
		/// Whether the toolbar button shows as pressed. The base action keeps the state its push
		/// button last had (BoolValue).
		/// </summary>
		public virtual bool Pushed
		{
			// Subclasses override this to read the state from the document instead of from
			// BoolValue.
			get{return bolValue;}
		}
		public virtual void Execute()
		{
			if (Handler != null)
				Handler();
		}

		internal void SetDesignerForm(frmDesignerBase frm)
		{
			myDesignerForm = frm;
		}

		/// <summary>
		/// Passes through to the designer form; without a form, reads give null and writes are
		/// dropped.
		/// </summary>
		public string Status
		{
			get
			{
				if (myDesignerForm == null)
					return null;
				else
					return myDesignerForm.Status;
			}
			set
			{
				if (myDesignerForm != null)
					myDesignerForm.Status = value;
			}
		}

		internal void SetToolbar(XToolbar tbr)
		{
			myToolbar = tbr;
		}
		public DesignDocument Document
		{
			get{return myDocument;}
			set{myDocument = value;}
		}

		/// <summary>
		/// Returns the selected items of the current object's container, filtered to type t. The
		/// container is the current object's parent, or the current object itself when it has no
		/// parent and is a container. The result is null when there is no current object, no
		/// container or no selection.
		/// </summary>
		protected DesignElementList GetDescElements(Type t)
		{
			if (myDocument.CurrentObject == null)
				return null;
			DesignElementContainer parent = myDocument.CurrentObject.Parent;
			if (parent == null)
				parent = myDocument.CurrentObject as DesignElementContainer;
			if (parent == null)
				return null;
			DesignElementList lst = parent.SelectedItems;
			if (lst != null && lst.Count > 0)
			{
				lst = lst.GetElementsByType(t,true);
				return lst;
			} 
			else
				return null;
		}
	}

	public class DesignerActionCollection : CollectionBase
	{
		public DesignerActionCollection()
		{
		}
		public DesignerAction this[int index]
		{
			get{return (DesignerAction)base.List[index];}
		}
		/// <summary>
		/// A linear search: with duplicate names the first one added is returned, and null when
		/// none match.
		/// </summary>
		public DesignerAction this[string strName]
		{
			get
			{
				foreach (DesignerAction a in base.List)
					if (a.Name == strName)
						return a;
				return null;
			}
		}
		public bool Contains(string strName)
		{
			return this[strName] != null;
		}
		public void Add(DesignerAction a)
		{
			base.List.Add(a);
		}
		public void Remove(DesignerAction a)
		{
			base.List.Remove(a);
		}
		/// <summary>
		/// Removes every action with that name; it runs backwards so that RemoveAt does not skip
		/// the next entry.
		/// </summary>
		public void Remove(string strName)
		{
			for (int i = base.Count - 1; i >= 0; i--)
				if (((DesignerAction)base.List[i]).Name == strName)
					base.List.RemoveAt(i);
		}
	}

	public class DesignerBorderAction : DesignerAction
	{
		/// <summary>
		/// Selects the edge: 0 left, 1 top, 2 right, 3 bottom, 4 all edges, 5 no edges, as read by
		/// Pushed and Execute.
		/// </summary>
		private int intStyle = 0;
		public DesignerBorderAction(string vName,int vStyle)
		{
			strName = vName;
			intStyle = vStyle;
		}
		public int Style
		{
			get{return intStyle;}
			set{intStyle = value;}
		}
		/// <summary>
		/// A single edge shows as pressed only when it is set and not all edges are; with all four
		/// edges on, only style 4 is pressed. Other style numbers, and a current object that is not
		/// a rectangle, give false.
		/// </summary>
		public override bool Pushed
		{
			get
			{
				DesignRectangleElement r = myDocument.CurrentObject as DesignRectangleElement;
				if (r != null && r.Border != null)
				{
					switch (intStyle)
					{
						case 0:
							return !r.Border.AllBorder && r.Border.LeftBorder;
						case 1:
							return !r.Border.AllBorder && r.Border.TopBorder;
						case 2:
							return !r.Border.AllBorder && r.Border.RightBorder;
						case 3:
							return !r.Border.AllBorder && r.Border.BottomBorder;
						case 4:
							return r.Border.AllBorder;
						case 5:
							return r.Border.NoBorder;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Styles 0 to 3 set one edge to BoolValue and touch only elements where the edge differs.
		/// Styles 4 and 5 set all four edges on or off and always count as a change. Elements
		/// without a Border are skipped.
		/// </summary>
		public override void Execute()
		{
			DesignElementList lst = GetDescElements(typeof(DesignRectangleElement));
			if (lst != null && lst.Count > 0)
			{
				bool bChanged = false;
				foreach (DesignRectangleElement e in lst)
				{
					if (e.Border == null) continue;
					switch (intStyle)
					{
						case 0:
							if (e.Border.LeftBorder != bolValue)
							{
								e.Border.LeftBorder = bolValue;
								bChanged = true;
								e.Invalidate();
							}
							break;
						case 1:
							if (e.Border.TopBorder != bolValue)
							{
								e.Border.TopBorder = bolValue;
								bChanged = true;
								e.Invalidate();
							}
							break;
						case 2:
							if (e.Border.RightBorder != bolValue)
							{
								e.Border.RightBorder = bolValue;
								bChanged = true;
								e.Invalidate();
							}
							break;
						case 3:
							if (e.Border.BottomBorder != bolValue)
							{
								e.Border.BottomBorder = bolValue;
								bChanged = true;
								e.Invalidate();
							}
							break;
						case 4:
							e.Border.LeftBorder = true;
							e.Border.TopBorder = true;
							e.Border.RightBorder = true;
							e.Border.BottomBorder = true;
							e.Invalidate();
							bChanged = true;
							break;
						case 5:
							e.Border.LeftBorder = false;
							e.Border.TopBorder = false;
							e.Border.RightBorder = false;
							e.Border.BottomBorder = false;
							bChanged = true;
							e.Invalidate();
							break;
					}

				}
				// The document refresh runs once after the loop, and only when some element
				// changed.
				if (bChanged)
				{
					myDocument.Modified = true;
					myDocument.UpdateView();
					myDesignerForm.ResetPropertyList();
				}
			}
		}
	}

	public class DesignerBorderColorAction : DesignerAction
	{
		/// <summary>
		/// 0 edits the border color; any other value edits the back color.
		/// </summary>
		private int intStyle = 0;
		public DesignerBorderColorAction(string vName,int vStyle)
		{
			strName = vName;
			intStyle = vStyle;
		}
		public int Style
		{
			get{return intStyle;}
			set{intStyle = value;}
		}

		public override void Execute()
		{
			DesignElementList lst = GetDescElements(typeof(DesignRectangleElement));
			if (lst != null && lst.Count > 0)
			{
				// The dialog starts from the current object's color when it is a rectangle,
				// otherwise from the first selected rectangle. It falls back to black when the
				// chosen rectangle has no Border.
				Color clrInit = System.Drawing.Color.Black;
				if (myDocument.CurrentObject is DesignRectangleElement)
				{
					DesignRectangleElement r = (DesignRectangleElement)myDocument.CurrentObject;
					if (r.Border != null)
						if (intStyle == 0)
							clrInit = r.Border.BorderColor;
						else
							clrInit = r.Border.BackColor;
				} 
				else
				{
					// The cast holds because GetDescElements filtered the list to
					// DesignRectangleElement.
					DesignRectangleElement r = (DesignRectangleElement)lst[0];
					if (r.Border != null)
						if (intStyle == 0)
							clrInit = r.Border.BorderColor;
						else
							clrInit = r.Border.BackColor;
				}
				using (dlgColor dlg = new dlgColor())
				{
					dlg.ColorValue = clrInit;
					if (dlg.ShowDialog(myDesignerForm) == DialogResult.OK)
					{
						bool bChanged = false;
						foreach (DesignRectangleElement e in lst)
						{
							if (e.Border == null) continue;
							if (intStyle == 0)
							{
								// ARGB values are compared rather than Color structs, so a named
								// color and an unnamed color with the same ARGB count as
								// unchanged.
								if (e.Border.BorderColor.ToArgb() != dlg.ColorValue.ToArgb())
								{
									e.Border.BorderColor = dlg.ColorValue;
									bChanged = true;
									e.Invalidate();
								}
							} else
							{
								if (e.Border.BackColor.ToArgb() != dlg.ColorValue.ToArgb())
								{
									e.Border.BackColor = dlg.ColorValue;
									bChanged = true;
									e.Invalidate();
								}
							}
						}
						if (bChanged)
						{
							myDocument.Modified = true;
							myDocument.UpdateView();
							myDesignerForm.ResetPropertyList();
						}
					}
				}
			}
		}
	}

	public class DesignerElementAlignAction : DesignerAction
	{
		private AlignActionStyle intAlign = AlignActionStyle.Left;
		public DesignerElementAlignAction(string vName,AlignActionStyle vAlign)
		{
			strName = vName;
			intAlign = vAlign;
		}
		public AlignActionStyle Align
		{
			get{return intAlign;}
			set{intAlign = value;}
		}
		public override void Execute()
		{
			// Aligns within the current object when it is a container, otherwise within its
			// parent.
			DesignElementContainer parent = myDocument.CurrentObject as DesignElementContainer;
			if (parent == null && myDocument.CurrentObject != null)
				parent = myDocument.CurrentObject.Parent;
			if (parent != null)
			{
				// When that container's own parent has more than one selected item, the alignment
				// moves up one level and acts on those selected siblings instead.
				DesignElementContainer p = parent.Parent;
				if (p != null && p.SelectedItemsCount > 1)
					parent = p;
			}
			if (parent != null)
			{
				parent.AlignElements(intAlign);
				parent.Invalidate();
				myDocument.Modified = true;
				myDocument.UpdateView();
				if (intAlign == AlignActionStyle.SendToBack || intAlign == AlignActionStyle.BringToFront)
					myDesignerForm.Control.RefreshTreeNode(parent);
			}
		}
	}

	public class DesignerOpenAction : DesignerAction
	{
		public DesignerOpenAction(string vName)
		{
			strName = vName;
		}
		public override void Execute()
		{
			// When no reader is available this is reported in the status text, and no file dialog
			// is shown.
			DesignDocumentReader doc =  myDocument.CreateReader();
			if (doc == null)
				Status = "无法加载任何文件";
			else
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.CheckFileExists = true;
					dlg.Filter = doc.GetFileFilter();
					dlg.ReadOnlyChecked = false;
					dlg.ShowReadOnly = false;
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						string strFile = dlg.FileName;
						string strExt = FileHelper.GetExtension(strFile);
						Status = "正在加载文档 " + strFile;
						// The reader loads into the existing document object. The document is then
						// marked unmodified and made its own current object before the form's
						// property list, title and view are refreshed.
						doc.Document = myDocument;
						doc.Load(dlg.FileName);
						Status = AppResource.Instance.GetStringRes("openalert",strFile);
						myDocument.Modified = false;
						myDocument.SetCurrentObject(myDocument);
						myDesignerForm.ResetPropertyList();
						myDesignerForm.UpdateFormText();
						myDesignerForm.RefreshView();
						myDesignerForm.SetDesignerTab();
					}
				}
		}
	}

	public class DesignerSaveAction : DesignerAction
	{
		public DesignerSaveAction(string vName)
		{
			strName = vName;
		}
		public override void Execute()
		{
			// The title and status change only when InnerSave returns true; the Save As action
			// passes true instead of false.
			if (myDesignerForm.InnerSave(false))
			{
				myDesignerForm.UpdateFormText();
				Status = AppResource.Instance.GetStringRes("savealert",myDocument.FileName);
			}
		}
	}

	public class DesignerSaveAsAction : DesignerAction
	{
		public DesignerSaveAsAction(string vName)
		{
			strName = vName;
		}
		public override void Execute()
		{
			if (myDesignerForm.InnerSave(true))
			{
				myDesignerForm.UpdateFormText();
				Status = AppResource.Instance.GetStringRes("savealert",myDocument.FileName);
			}
		}
	}

	public class DesignerSaveImageAction : DesignerAction
	{
		public DesignerSaveImageAction(string vName)
		{
			strName = vName;
		}
		public override void Execute()
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.OverwritePrompt = true;
				dlg.CheckPathExists = true;
				dlg.Filter = "PNG图片|*.png|EMF文件|*.emf";
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// The image is rendered with DesignMode off, and DesignMode is switched back
					// on after rendering, also when rendering fails.
					myDocument.DesignMode = false;
					string strFile = dlg.FileName;
					string strExt = FileHelper.GetExtension(strFile);
					Status = "正在保存图片文件 " + strFile;
					bool bolSaved = false;
					try
					{
						// Only an extension value equal to PNG or EMF writes anything. Any other
						// value leaves bolSaved false, and the failure message is shown.
						if (strExt == "PNG")
						{
							Bitmap img = myDocument.CreateBMP(1f,10);
							if (img != null)
							{
								img.Save(strFile,ImageFormat.Png);
								img.Dispose();
								bolSaved = true;
							}
						}
						if (strExt == "EMF")
						{
							FileStream stream = new FileStream(strFile,FileMode.Create,FileAccess.Write);
							bolSaved = myDocument.CreateMetaImage(stream);
							stream.Close();
						}
					}
					finally
					{
						myDocument.DesignMode = true;
					}
					if (bolSaved)
						Status = AppResource.Instance.GetStringRes("saveimagealert",strFile);
					else
						Status = "未能保存图片文件 " + strFile;
				}
			}
		}
	}

	public class DesignerNewFileAction : DesignerAction
	{
		public DesignerNewFileAction(string vName)
		{
			strName = vName;
		}
		public override void Execute()
		{
			myDesignerForm.NewFile();
			myDesignerForm.UpdateFormText();
		}
	}

	public class DesignerFontAction : DesignerAction
	{
		/// <summary>
		/// Unlike GetDescElements, when the current object has no parent this takes all of that
		/// container's items, not only the selected ones. Otherwise it takes the parent's selected
		/// items. Either list is filtered to IFontable.
		/// </summary>
		public static DesignElementList GetFontableElements(DesignDocument doc)
		{
			DesignElementList lst = null;
			if (doc.CurrentObject == null)
				return null;
			DesignElementContainer parent = doc.CurrentObject.Parent;
			if (parent == null)
			{
				parent = doc.CurrentObject as DesignElementContainer;
				if (parent != null)
					lst = parent.Items;
			} else
				lst = parent.SelectedItems;
			if (lst == null)
				return null;
			return lst.GetElementsByType(typeof(IFontable),true);
		}
		public DesignerFontAction(string vName)
		{
			strName = vName;
		}
		public override void Execute()
		{
			DesignElementList lst = GetFontableElements(myDocument);
			if (lst != null && lst.Count > 0)
			{
				using (FontDialog dlg = new FontDialog())
				{
					// The dialog starts from the current object's font when it is fontable,
					// otherwise from the first element in the list.
					if (myDocument.CurrentObject is IFontable)
						dlg.Font=((IFontable)myDocument.CurrentObject).Font;
					else
						dlg.Font=((IFontable)lst[0]).Font;
					if (dlg.ShowDialog(myDesignerForm) == DialogResult.OK)
					{
						foreach (DesignElement e in lst)
						{
							// Invalidated both before and after the font change, so the area the
							// element covers under the old font and under the new one are both
							// repainted.
							e.Invalidate();
							((IFontable)e).Font = dlg.Font;
							e.Invalidate();
						}
						myDocument.Modified = true;
						// Recomputes the document size after the font change and before the view
						// is updated.
						myDocument.RefreshSize();
						myDocument.UpdateView();
						myDesignerForm.ResetPropertyList();
					}
				}
			}
		}
	}
}
