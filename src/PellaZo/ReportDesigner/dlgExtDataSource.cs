/*
 * Builds a form with a numeric row-count box, a DataSourceTreeView with drag and drop off, and OK
 * and Cancel buttons. It exposes no properties and fills no tree itself; the Cancel button's
 * DialogResult closes a modal instance with Cancel, and both Click handlers do nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataSourceDom;
using TalneRia;

namespace PellaZo.ReportDesigner
{
	/// <summary>
	/// dlgExtDataSource
	/// </summary>
	internal class dlgExtDataSource : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown txtRowNum;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private PellaZo.ReportDesigner.DataSourceTreeView tvwDataSource;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.Container components = null;

		public dlgExtDataSource()
		{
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtRowNum = new System.Windows.Forms.NumericUpDown();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.tvwDataSource = new PellaZo.ReportDesigner.DataSourceTreeView();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtRowNum)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "分组行数:";
			// 
			// txtRowNum
			// 
			this.txtRowNum.Location = new System.Drawing.Point(80, 16);
			this.txtRowNum.Name = "txtRowNum";
			this.txtRowNum.Size = new System.Drawing.Size(144, 21);
			this.txtRowNum.TabIndex = 1;
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(368, 344);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.Text = "取消(&C)";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(280, 344);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 6;
			this.cmdOK.Text = "确定(&O)";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// tvwDataSource
			// 
			this.tvwDataSource.EnableDragDrop = false;
			this.tvwDataSource.HideSelection = false;
			this.tvwDataSource.Indent = 14;
			this.tvwDataSource.Location = new System.Drawing.Point(16, 72);
			this.tvwDataSource.Name = "tvwDataSource";
			this.tvwDataSource.OwnerDocument = null;
			this.tvwDataSource.RelationPath = null;
			this.tvwDataSource.RootElement = null;
			this.tvwDataSource.RootPath = null;
			this.tvwDataSource.SelectedElement = null;
			this.tvwDataSource.Size = new System.Drawing.Size(424, 256);
			this.tvwDataSource.TabIndex = 5;
			this.tvwDataSource.Variables = null;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(91, 17);
			this.label2.TabIndex = 4;
			this.label2.Text = "请选择一个节点";
			// 
			// dlgExtDataSource
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(458, 383);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.cmdCancel,
                                                                          this.cmdOK,
                                                                          this.tvwDataSource,
                                                                          this.label2,
                                                                          this.txtRowNum,
                                                                          this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgExtDataSource";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "表格行扩展数据源";
			((System.ComponentModel.ISupportInitialize)(this.txtRowNum)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{

		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{

		}
	}
}
