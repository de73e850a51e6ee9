/*
 * A fixed-size dialog that asks for the number of table rows and columns. Each value is at least 1
 * and starts at 3. The values are copied into InputRows and InputCols whenever the form closes,
 * whatever the route.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PellaZo.Report
{
	/// <summary>
	/// 新增表格对话框
	/// </summary>
	internal class dlgInsertTable : System.Windows.Forms.Form
	{

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown txtRows;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown txtCols;
		private System.Windows.Forms.Button cmdOK;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		public int InputRows=0;
		public int InputCols=0;

		public dlgInsertTable()
		{
			// Set before the controls are created. The close button only calls Close, so this code
			// never changes the result from Cancel.
			this.DialogResult=DialogResult.Cancel;
			//
			// Windows 窗体设计器支持所必需的
			//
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtRows = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.txtCols = new System.Windows.Forms.NumericUpDown();
			this.cmdOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.txtRows)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCols)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "表格行数(&R):";
			// 
			// txtRows
			// 
			this.txtRows.Location = new System.Drawing.Point(128, 14);
			this.txtRows.Minimum = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.txtRows.Name = "txtRows";
			this.txtRows.Size = new System.Drawing.Size(56, 21);
			this.txtRows.TabIndex = 1;
			this.txtRows.Value = new System.Decimal(new int[] {
																  3,
																  0,
																  0,
																  0});
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(79, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "表格列数(&C):";
			// 
			// txtCols
			// 
			this.txtCols.Location = new System.Drawing.Point(128, 46);
			this.txtCols.Minimum = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.txtCols.Name = "txtCols";
			this.txtCols.Size = new System.Drawing.Size(56, 21);
			this.txtCols.TabIndex = 1;
			this.txtCols.Value = new System.Decimal(new int[] {
																  3,
																  0,
																  0,
																  0});
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(160, 88);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "关闭";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// dlgInsertTable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(242, 119);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.txtRows);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtCols);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgInsertTable";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "新增表格";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgInsertTable_Closing);
			((System.ComponentModel.ISupportInitialize)(this.txtRows)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCols)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		/// <summary>
		/// Copies the values during Closing, so they can be read after the dialog closes however it
		/// was dismissed. The controls have no decimal places, so the conversion yields whole
		/// numbers.
		/// </summary>
		private void dlgInsertTable_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.InputRows=Convert.ToInt32(this.txtRows.Value);
			this.InputCols=Convert.ToInt32(this.txtCols.Value);
		}
	}
}
