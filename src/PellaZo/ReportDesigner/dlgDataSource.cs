/*
 * Modal dialog for picking a node in a data source document. The caller sets Document, RootPath
 * and DataSourcePath before showing it; on load the tree is rooted at RootPath and the node at
 * DataSourcePath is preselected. OK copies the selected element and its root-relative path into
 * SelectedElement and DataSourcePath.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataSourceDom;

namespace PellaZo.ReportDesigner
{
	/// <summary>
	/// dlgDataSource
	/// </summary>
	internal class dlgDataSource : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private PellaZo.ReportDesigner.DataSourceTreeView tvwDataSource;
		private System.ComponentModel.Container components = null;

        public dlgDataSource()
		{
			// Defaults to Cancel, so any close other than OK reports Cancel.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			InitializeComponent();
		}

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


		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
            label1 = new System.Windows.Forms.Label();
            tvwDataSource = new PellaZo.ReportDesigner.DataSourceTreeView();
            cmdOK = new System.Windows.Forms.Button();
            cmdCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(8, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(91, 17);
            label1.TabIndex = 0;
            label1.Text = "请选择一个节点";
            label1.Click += new System.EventHandler(label1_Click);
            // 
            // tvwDataSource
            // 
            tvwDataSource.EnableDragDrop = false;
            tvwDataSource.HideSelection = false;
            tvwDataSource.Indent = 14;
            tvwDataSource.Location = new System.Drawing.Point(8, 32);
            tvwDataSource.Name = "tvwDataSource";
            tvwDataSource.OwnerDocument = null;
            tvwDataSource.RelationPath = null;
            tvwDataSource.RootElement = null;
            tvwDataSource.SelectedElement = null;
            tvwDataSource.Size = new System.Drawing.Size(424, 280);
            tvwDataSource.TabIndex = 1;
            tvwDataSource.Variables = null;
            tvwDataSource.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(tvwDataSource_AfterSelect);
            // 
            // cmdOK
            // 
            cmdOK.Location = new System.Drawing.Point(272, 320);
            cmdOK.Name = "cmdOK";
            cmdOK.TabIndex = 2;
            cmdOK.Text = "确定(&O)";
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Location = new System.Drawing.Point(360, 320);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.TabIndex = 3;
            cmdCancel.Text = "取消(&C)";
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            // 
            // dlgDataSource
            // 
            AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(442, 351);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(tvwDataSource);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dlgDataSource";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "选择数据源";
            Load += new System.EventHandler(dlgDataSource_Load);
            ResumeLayout(false);

		}
		#endregion

		#region Propertys
		public DataSourceDocument Document
		{
			get
			{
				return this.tvwDataSource.OwnerDocument;
			}
			set
			{
				this.tvwDataSource.OwnerDocument = value;
			}
		}

		/// <summary>
		/// Goes straight to the tree, but when Document is set the load step replaces the tree's
		/// root from RootPath.
		/// </summary>
		public DataSourceElement RootElement
		{
			get
			{
				return this.tvwDataSource.RootElement;
			}
			set
			{
				this.tvwDataSource.RootElement = value;
			}
		}
		private DataSourceElement mySelectedElement = null;
		public DataSourceElement SelectedElement
		{
			get
			{
				return this.mySelectedElement;
			}
			set
			{
				this.mySelectedElement= value;
			}
		}
		/// <summary>
		/// Read as the initial selection on load and replaced by the chosen relative path on OK;
		/// Cancel leaves the input value.
		/// </summary>
		private string strDataSourcePath = null;
		public string DataSourcePath
		{
			get
			{
				return strDataSourcePath;
			}
			set
			{
				strDataSourcePath = value;
			}
		}

		private string strRootPath = null;

		public string RootPath
		{
			get {return strRootPath;}
			set {strRootPath = value;}
		}
		#endregion

		/// <summary>
		/// 刷新视图
		/// </summary>
		public void RefreshView()
		{
			// Order matters: the root must be set before nodes are built, and the relative path
			// can only be selected once the nodes exist.
			tvwDataSource.RootPath = strRootPath;
			this.tvwDataSource.RefreshView();
			this.tvwDataSource.RelationPath = strDataSourcePath;
		}

		private void dlgDataSource_Load(object sender, System.EventArgs e)
		{
			RefreshView();
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			mySelectedElement = tvwDataSource.SelectedElement;
			strDataSourcePath = tvwDataSource.RelationPath;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
            Close();
		}

		private void label1_Click(object sender, System.EventArgs e)
		{

		}

		private void tvwDataSource_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{

		}
	}
}
