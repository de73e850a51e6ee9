/*
 * Fixed-size About dialog that the caller fills through AppName, Desc and AppIcon before showing
 * it. The version text comes from Application.ProductVersion, and clicking the link label opens
 * the product site.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PellaZo
{
	public class dlgAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAppName;

		private System.Windows.Forms.Label lblVersion;

		private System.Windows.Forms.Label lblDesc;

		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.LinkLabel lnkHome;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgAbout()
		{
			InitializeComponent();

			this.lblVersion.Text = "版本:" + Application.ProductVersion;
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
			this.lblAppName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblDesc = new System.Windows.Forms.Label();
			this.cmdClose = new System.Windows.Forms.Button();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lnkHome = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// lblAppName
			// 
			this.lblAppName.AutoSize = true;
			this.lblAppName.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			
			this.lblAppName.Location = new System.Drawing.Point(88, 16);
			this.lblAppName.Name = "lblAppName";
			
			this.lblAppName.Size = new System.Drawing.Size(72, 22);
			this.lblAppName.TabIndex = 0;
			this.lblAppName.Text = "程序名称";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(88, 56);
			this.lblVersion.Name = "lblVersion";
			
			this.lblVersion.Size = new System.Drawing.Size(35, 17);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "版本:";
			// 
			// lblDesc
			// 
			this.lblDesc.BackColor = System.Drawing.Color.Transparent;
			this.lblDesc.Location = new System.Drawing.Point(88, 80);
			this.lblDesc.Name = "lblDesc";
			
			this.lblDesc.Size = new System.Drawing.Size(320, 176);
			this.lblDesc.TabIndex = 2;
			this.lblDesc.Text = "说明";
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point(336, 264);
			this.cmdClose.Name = "cmdClose";
			
			this.cmdClose.TabIndex = 4;
			this.cmdClose.Text = "关闭(&C)";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// picIcon
			// 
			this.picIcon.BackColor = System.Drawing.Color.Transparent;
			this.picIcon.Location = new System.Drawing.Point(16, 16);
			this.picIcon.Name = "picIcon";
			
			this.picIcon.Size = new System.Drawing.Size(64, 64);
			this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picIcon.TabIndex = 5;
			this.picIcon.TabStop = false;
			// 
			// lnkHome
			// 
			this.lnkHome.AutoSize = true;
			this.lnkHome.LinkArea = new System.Windows.Forms.LinkArea(13,36);
			this.lnkHome.Location = new System.Drawing.Point(32, 272);
			this.lnkHome.Name = "lnkHome";
			
			this.lnkHome.Size = new System.Drawing.Size(295, 17);
			this.lnkHome.TabIndex = 6;
			this.lnkHome.TabStop = true;

			this.lnkHome.Text = "更多详细信息请访问网站  http://www.vendor.example" ;
			this.lnkHome.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkHome_LinkClicked);
			// 
			// dlgAbout
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cmdClose;
			
			this.ClientSize = new System.Drawing.Size(434, 295);
			this.Controls.Add(this.lnkHome);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblAppName);
			this.Controls.Add(this.lblDesc);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "关于";
			this.Load += new System.EventHandler(this.dlgAbout_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void dlgAbout_Load(object sender, System.EventArgs e)
		{
			// The title is taken from lblAppName at load time, so AppName must be set before the
			// form is shown.
			this.Text = "关于 " + this.lblAppName.Text;
			this. cmdClose.Select();
		}

		public string AppName
		{
			set
			{
				this.lblAppName.Text = value;
			}
		}

		public string Desc
		{
			set
			{
				this.lblDesc.Text = value;
			}
		}

		public System.Drawing.Icon AppIcon
		{
			set
			{
				// Needs a non-null icon; its bitmap is stretched to fill the 64 by 64 picture box.
				this.picIcon.Image = value.ToBitmap();
			}
		}

	
		private void lnkHome_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Windows32.IEHelper.Run("http://www.vendor.example");
		}
	}
}
