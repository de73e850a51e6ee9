/*
 * A fixed dialog for editing the value-text pairs held in the public dic field through a
 * ValueTextListControl. The caller sets dic before showing the form. On Load the control is filled
 * from dic, and OK writes the control's entries back into that same collection, so the caller sees
 * the edits through its own reference. Cancel closes without writing back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	/// 编辑一个值-文字对集合
	/// </summary>
	public class frmEditListItem : System.Windows.Forms.Form
	{
		/// <summary>
		///*** 控件显示
		/// </summary>
		private ValueTextListControl myList;
		/// <summary>
		/// 确定按钮
		/// </summary>
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// 外部的值－文字对
		/// </summary>
		public TalneRia.ValueTextCollection dic = null;

		/// <summary>
		/// 初始化控件
		/// </summary>
		public frmEditListItem()
		{
			// The form starts with Cancel as its result, so any close other than OK reports
			// Cancel.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.myList = new ValueTextListControl();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.myList.CanAdd = true;
			this.myList.CanDelete = true;
			this.myList.CanEditValue = true;
			this.myList.Dock = System.Windows.Forms.DockStyle.Top;
			this.myList.InputValues = null;
			this.myList.Location = new System.Drawing.Point(0, 0);
			this.myList.Name = "myList";
			this.myList.Size = new System.Drawing.Size(466, 280);
			this.myList.TabIndex = 0;

			this.cmdOK.Location = new System.Drawing.Point(304, 288);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "确定(&O)";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);

			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(384, 288);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "取消";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);

			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(466, 319);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.myList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditListItem";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "编辑列表项目";
			this.Load += new System.EventHandler(this.frmEditListItem_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 响应确定按钮的行为。把目前控件中的数据集合存到外部数据集合中。
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Copies the edits into dic before the form closes and reports OK.
			myList.UIToCollection(dic);
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// 响应取消按钮的行为。关闭本form
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// 框体加载完成后刷新控件中的数据
		/// </summary>
		private void frmEditListItem_Load(object sender, System.EventArgs e)
		{
			// Load runs when the form is shown, after the constructor, so a dic assigned before
			// showing is what gets listed.
			myList.RefreshItem(dic);
		}
	}
}
