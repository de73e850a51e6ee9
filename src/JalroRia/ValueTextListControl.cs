/*
 * A user control that edits a list of value/text pairs shown as two columns of a list view, with
 * buttons to add, delete, edit, copy and paste pairs. Pairs come in and go out either as a flat
 * string array that alternates value and text (InputValues) or through a ValueTextCollection
 * (RefreshItem loads it, UIToCollection writes back). Copy writes the selected pairs as
 * alternating lines, and paste feeds lines through the same pairing routine that InputValues uses.
 * The Can* properties only toggle button Enabled flags, and double-click editing obeys the edit
 * flag.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TalneRia;

namespace JalroRia
{

	/// <summary>
	/// Each row keeps the value as its Text and the text as SubItems[1]; every path that builds a
	/// row adds exactly one subitem, which all reads of SubItems[1] rely on.
	/// </summary>
	public class ValueTextListControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button cmdAdd;
		private System.Windows.Forms.Button cmdDelete;
		private System.Windows.Forms.Panel pnlToolBar;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ListView lvwItem;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button cmdCopy;
		private System.Windows.Forms.Button cmdPaste;
		private System.Windows.Forms.Button cmdEdit;

		public ValueTextListControl()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.cmdAdd = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.pnlToolBar = new System.Windows.Forms.Panel();
			this.cmdEdit = new System.Windows.Forms.Button();
			this.cmdCopy = new System.Windows.Forms.Button();
			this.cmdPaste = new System.Windows.Forms.Button();
			this.lvwItem = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.pnlToolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdAdd
			// 
			this.cmdAdd.Location = new System.Drawing.Point(8, 3);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.TabIndex = 0;
			this.cmdAdd.Text = "添加(&A)";
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			// 
			// cmdDelete
			// 
			this.cmdDelete.Location = new System.Drawing.Point(88, 3);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.TabIndex = 1;
			this.cmdDelete.Text = "删除(&D)";
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			// 
			// pnlToolBar
			// 
			this.pnlToolBar.Controls.Add(this.cmdAdd);
			this.pnlToolBar.Controls.Add(this.cmdDelete);
			this.pnlToolBar.Controls.Add(this.cmdEdit);
			this.pnlToolBar.Controls.Add(this.cmdCopy);
			this.pnlToolBar.Controls.Add(this.cmdPaste);
			this.pnlToolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlToolBar.Location = new System.Drawing.Point(0, 0);
			this.pnlToolBar.Name = "pnlToolBar";
			this.pnlToolBar.Size = new System.Drawing.Size(424, 32);
			this.pnlToolBar.TabIndex = 2;
			// 
			// cmdEdit
			// 
			this.cmdEdit.Location = new System.Drawing.Point(168, 3);
			this.cmdEdit.Name = "cmdEdit";
			this.cmdEdit.TabIndex = 4;
			this.cmdEdit.Text = "编辑(&E)";
			this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
			// 
			// cmdCopy
			// 
			this.cmdCopy.Location = new System.Drawing.Point(248, 3);
			this.cmdCopy.Name = "cmdCopy";
			this.cmdCopy.TabIndex = 2;
			this.cmdCopy.Text = "复制(&C)";
			this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
			// 
			// cmdPaste
			// 
			this.cmdPaste.Location = new System.Drawing.Point(328, 3);
			this.cmdPaste.Name = "cmdPaste";
			this.cmdPaste.TabIndex = 3;
			this.cmdPaste.Text = "粘贴(&P)";
			this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
			// 
			// lvwItem
			// 
			this.lvwItem.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2});
			this.lvwItem.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvwItem.FullRowSelect = true;
			this.lvwItem.GridLines = true;
			this.lvwItem.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwItem.Location = new System.Drawing.Point(0, 32);
			this.lvwItem.Name = "lvwItem";
			this.lvwItem.Size = new System.Drawing.Size(424, 184);
			this.lvwItem.TabIndex = 3;
			this.lvwItem.View = System.Windows.Forms.View.Details;
			this.lvwItem.DoubleClick += new System.EventHandler(this.lvwItem_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "项目值";
			this.columnHeader1.Width = 158;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "项目文本";
			this.columnHeader2.Width = 210;
			// 
			// NameValueListControl
			// 
			this.Controls.Add(this.lvwItem);
			this.Controls.Add(this.pnlToolBar);
			this.Name = "NameValueListControl";
			this.Size = new System.Drawing.Size(424, 216);
			this.pnlToolBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The column captions double as the dialog's field labels; a null result leaves the list
		/// unchanged, otherwise the new pair is appended at the end.
		/// </summary>
		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			string[] strs = dlgInputBox2.InputBox2("请输入新的项目",this.columnHeader1.Text,this.columnHeader2.Text);

			if(strs != null)
			{
				ListViewItem objListViewItem = new ListViewItem(strs[0]);
				objListViewItem.SubItems.Add(strs[1]);

				this.lvwItem.Items.Add(objListViewItem);
				
			}
			
		}

		private void cmdDelete_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem objListViewItem in lvwItem.SelectedItems)
			{
				lvwItem.Items.Remove(objListViewItem);
			}
		}

		/// <summary>
		/// Each selected pair becomes two lines, value then text, each followed by a newline, so
		/// ("1","One") yields "1", newline, "One", newline.
		/// </summary>
		private void cmdCopy_Click(object sender, System.EventArgs e)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			foreach(ListViewItem objListViewItem in lvwItem.SelectedItems)
			{
				sb.Append(objListViewItem.Text);
				sb.Append(System.Environment.NewLine);
				sb.Append(objListViewItem.SubItems[1].Text);
				sb.Append(System.Environment.NewLine);
			}

			ClipboardHelper.SetText(sb.ToString());
		}

		private void cmdPaste_Click(object sender, System.EventArgs e)
		{
			string strLines = ClipboardHelper.GetText();

			string[] us = StringAnalyseHelper.GetLines(strLines,false);

			AddItems(us);
		}

		private void AddItems(string[] strLines)
		{
			if(strLines != null)
			{
				for(int i=0;i<strLines.Length-1;i=i+2)
				{
					ListViewItem objListViewItem = new ListViewItem(strLines[i]);
					objListViewItem.SubItems.Add(strLines[i+1]);
					
					lvwItem.Items.Add(objListViewItem);
				}
			}
		}

		/// <summary>
		/// Edits the focused row, not the selection, prefilling the dialog with its current value
		/// and text; a null result keeps the row as it was.
		/// </summary>
		private void cmdEdit_Click(object sender, System.EventArgs e)
		{
			if(this.lvwItem.FocusedItem!=null)
			{
				string[] strs = dlgInputBox2.InputBox2("请输入新的项目",
													   this.columnHeader1.Text,
													   this.columnHeader2.Text,
													   this.lvwItem.FocusedItem.Text,
													   this.lvwItem.FocusedItem.SubItems[1].Text,
													   (CheckStringHandler)null,
													   (CheckStringHandler)null);

				if(strs != null)
				{
					this.lvwItem.FocusedItem.Text = strs[0];
					this.lvwItem.FocusedItem.SubItems[1].Text = strs[1];
				}
			}
		}

		/// <summary>
		/// The sender and args are not read by cmdEdit_Click, so nulls are passed.
		/// </summary>
		private void lvwItem_DoubleClick(object sender, System.EventArgs e)
		{
			if(cmdEdit.Enabled)
				cmdEdit_Click(null,null);
		}



		/// <summary>
		/// These flags only enable or disable buttons; the public members below can still change
		/// the list.
		/// </summary>
		public bool CanEditValue
		{
			get{return this.cmdEdit.Enabled;}
			set{this.cmdEdit.Enabled = value;}
		}
		public bool CanAdd
		{
			get{return this.cmdAdd.Enabled;}
			set{this.cmdAdd.Enabled = value;}
		}

		public bool CanDelete
		{
			get{return this.cmdDelete.Enabled;}
			set{this.cmdDelete.Enabled = value;}
		}

		/// <summary>
		/// The getter returns null rather than an empty array when there are no rows; the setter
		/// clears first, so assigning null empties the list.
		/// </summary>
		public string[] InputValues
		{
			get
			{
				if(lvwItem.Items.Count==0)
					return null;

				ArrayList ary = new ArrayList();
				foreach(ListViewItem objListViewItem in lvwItem.Items)
				{
					ary.Add(objListViewItem.Text);
					ary.Add(objListViewItem.SubItems[1].Text);
				}

				return (string[])ary.ToArray(typeof(string));
			}
			set
			{
				lvwItem.Items.Clear();
				AddItems(value);
			}
		}

		/// <summary>
		/// Replaces all rows with the collection's items in enumeration order; null leaves the list
		/// empty.
		/// </summary>
		public void RefreshItem(ValueTextCollection dic)
		{
			lvwItem.Items.Clear();

			if(dic != null)
			{
				foreach(ValueTextCollection.ValueTextItem objValueTextItem in dic)
				{
					ListViewItem objListViewItem =  new ListViewItem(objValueTextItem.Value);
					objListViewItem.SubItems.Add(objValueTextItem.Text);
					lvwItem.Items.Add(objListViewItem);
				}
			}
		}

		/// <summary>
		/// Clears the collection before copying rows in, so it ends up mirroring the list; null is
		/// ignored.
		/// </summary>
		public void  UIToCollection(ValueTextCollection dic)
		{
			if(dic != null)
			{
				dic.Clear();
				foreach(ListViewItem objListViewItem in lvwItem.Items)
				{
					dic.Add(objListViewItem.Text,objListViewItem.SubItems[1].Text);
				}
				
			}
		}



	}
}
