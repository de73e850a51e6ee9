/*
 * A modal dialog that asks for two strings. InputValues sets the two labels, hands the caller's
 * ArrayList to the form through myValues, and shows it. Load copies the first two entries into the
 * text boxes, and OK writes the boxes back into those entries before closing with DialogResult.OK,
 * so the caller reads its results from its own list. Enter in the first box moves to the second,
 * and Enter in the second acts as OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DBStruct
{
	public class dlgInputItem : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtData1;
		private System.Windows.Forms.TextBox txtData2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The caller's list itself, not a copy; only indexes 0 and 1 are read or written.
		/// </summary>
		public System.Collections.ArrayList myValues = null;
		public dlgInputItem()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			this.DialogResult = DialogResult.Cancel;
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtData1 = new System.Windows.Forms.TextBox();
			this.txtData2 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "数据1:";
			// 
			// txtData1
			// 
			this.txtData1.Location = new System.Drawing.Point(16, 40);
			this.txtData1.Name = "txtData1";
			this.txtData1.Size = new System.Drawing.Size(256, 21);
			this.txtData1.TabIndex = 1;
			this.txtData1.Text = "";
			this.txtData1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtData1_KeyDown);
			// 
			// txtData2
			// 
			this.txtData2.Location = new System.Drawing.Point(16, 104);
			this.txtData2.Name = "txtData2";
			this.txtData2.Size = new System.Drawing.Size(256, 21);
			this.txtData2.TabIndex = 1;
			this.txtData2.Text = "";
			this.txtData2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtData2_KeyDown);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "数据2:";
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(112, 152);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "确定(&O)";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(208, 152);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "取消(&C)";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// dlgInputItem
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(298, 183);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.txtData1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtData2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgInputItem";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "输入数据";
			this.Load += new System.EventHandler(this.dlgInputItem_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void txtData1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				this.txtData2.Focus();
		}

		private void txtData2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				cmdOK_Click(null,null);
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// With fewer than two entries nothing is written back, yet the dialog still closes
			// with OK.
			if (myValues != null && myValues.Count >= 2)
			{
				myValues[0] = txtData1.Text;
				myValues[1] = txtData2.Text;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void dlgInputItem_Load(object sender, System.EventArgs e)
		{
			if (myValues != null && myValues.Count >= 2)
			{
				txtData1.Text = Convert.ToString(myValues[0]);
				txtData2.Text = Convert.ToString(myValues[1]);
			}
		}

		public static bool InputValues(string lbl1,string lbl2,ArrayList values)
		{
			// A null list, or one with fewer than two entries, returns false without showing
			// anything; for example, a list holding one string gives false.
			if (values != null && values.Count >= 2)
			{
				using (dlgInputItem dlg = new dlgInputItem())
				{
					dlg.label1.Text = lbl1;
					dlg.label2.Text = lbl2;
					dlg.myValues = values;
					// The results are already in values when ShowDialog returns, so the form can
					// be disposed by the using block.
					if (dlg.ShowDialog() == DialogResult.OK)
						return true; 
				}
			}
			return false;
		}
	}
}
