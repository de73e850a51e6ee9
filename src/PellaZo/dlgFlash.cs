/*
 * Borderless splash form that draws an embedded logo over a snapshot of the screen behind it, with
 * a status line along the bottom. The constructor stores the newest instance in a static field, so
 * startup code can call SetStatus without holding a reference. Closing and Dispose clear that
 * field, after which SetStatus does nothing. The background snapshot is retaken on Load and on
 * every activation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TalneRia;

namespace PellaZo
{
	public class dlgFlash : System.Windows.Forms.Form
	{
		#region 静态方法

		private static dlgFlash myInstance = null;

		public static void SetStatus(object sender, EventArgs e)
		{
			// This overload matches the EventHandler signature so it can be subscribed directly;
			// the sender, converted to text, becomes the status.
			SetStatus(Convert.ToString(sender));
		}

		public static void SetStatus(string txt)
		{
			if (myInstance != null)
			{
				myInstance.lblInfo.Text = txt;
				// Refresh repaints at once, instead of waiting for the message loop to process a
				// paint request.
				myInstance.Refresh();
			} 
		}

		#endregion 

		#region 属性
		public string Status
		{
			get
			{
				return this.lblInfo.Text;
			}
			set
			{
				this.lblInfo.Text = value;
			}
		}
		#endregion 

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Drawing.Bitmap LogonImg = null;
		private MyLabel lblInfo;

		#region 初始化定义
		public dlgFlash()
		{
			InitializeComponent();

			// These replace the border style and colour set in InitializeComponent.
			this.FormBorderStyle = FormBorderStyle.None;
			this.BackColor = StringConvertHelper.ToColorValueAbs("#A9D2FE");

			//设置图片
			System.IO.Stream logonmap = this.GetType().Assembly.GetManifestResourceStream("PellaZo.designer.bmp");
			this.LogonImg =(Bitmap)Image.FromStream(logonmap);
			// White logo pixels become transparent, so the screen snapshot used as the background
			// shows through them.
			this.LogonImg.MakeTransparent(Color.White);
			logonmap.Close();

			//设置静态变量，SetStatus将自动设置显示信息
			myInstance = this;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clearing the static reference keeps SetStatus from touching a disposed form.
			myInstance = null;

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
			this.lblInfo = new dlgFlash.MyLabel();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.BackColor = System.Drawing.SystemColors.Control;
			this.lblInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			
			this.lblInfo.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			
			this.lblInfo.Location = new System.Drawing.Point(0, 234);
			this.lblInfo.Name = "lblInfo";
			
			this.lblInfo.Size = new System.Drawing.Size(346, 24);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "正在启动程序...";
			// 
			// dlgFlash
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.PaleTurquoise;

			this.ClientSize = new System.Drawing.Size(346, 258);
			this.ControlBox = false;
			this.Controls.Add(this.lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "dlgFlash";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgFlash_Closing);
			this.Load += new System.EventHandler(this.dlgFlash_Load);
			this.Activated += new System.EventHandler(this.dlgFlash_Activated);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.dlgFlash_Paint);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion 

		#region InnerControl
		private class MyLabel : Control
		{
			protected override void OnPaint(PaintEventArgs e)
			{
				// Draws a one-pixel black frame, then the text on one vertically centred line
				// without wrapping.
				e.Graphics.DrawRectangle(Pens.Black, 0,0,this.ClientSize.Width-1, this.ClientSize.Height-1);

				StringFormat myFormat = new StringFormat();
				try
				{
					myFormat.Alignment = StringAlignment.Near;
					myFormat.LineAlignment = StringAlignment.Center;
					myFormat.FormatFlags = StringFormatFlags.NoWrap;

					e.Graphics.DrawString(this.Text, this.Font, System.Drawing.SystemBrushes.WindowText, 
						new System.Drawing.RectangleF(0,0, this.ClientSize.Width, this.ClientSize.Height), myFormat);
				}
				finally
				{
					if (myFormat != null)
						myFormat.Dispose();
				}
			}
		}
		#endregion


		#region 事件处理

		public void DrawString(string strText, int x, int y, System.Drawing.Graphics g)
		{ 
			// Casting 0 selects LinearGradientMode.Horizontal, which fades from blue to black
			// across the measured text box. The 10000 layout width keeps the 50-point text
			// measuring on one line.
			double rad =0;
			using (System.Drawing.StringFormat sf = new System.Drawing.StringFormat())
			{
				sf.FormatFlags=System.Drawing.StringFormatFlags.NoClip;
				using (System.Drawing.Font f = new System.Drawing.Font("Microsoft Sans Serif",50))
				{
					//给出绘制的大小
					System.Drawing.SizeF ssf= g.MeasureString(strText,f,10000,sf);

					//得到相应区域
					System.Drawing.RectangleF rf= new System.Drawing.RectangleF(x,y,ssf.Width,ssf.Height);
					using(System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(
							 rf,System.Drawing.Color.Blue,System.Drawing.Color.Black, (System.Drawing.Drawing2D.LinearGradientMode)rad))
					{
						//绘制字符串
						g.DrawString(
							strText,
							f,
							b,
							rf,
							System.Drawing.StringFormat.GenericDefault );

					}
				} 
			}
		}


		private void dlgFlash_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (this.LogonImg != null)
				e.Graphics.DrawImage(this.LogonImg, 0,0);
		}

		/// <summary>
		/// 设置背景图片，保证切换时透明区域不显示错误 
		/// </summary>
		private void ResetBackImage()
		{
			// Copies the screen pixels under the form's bounds into a bitmap used as
			// BackgroundImage, so the form seems to sit on whatever was behind it.
			Windows32.DeviceContexts myDC = Windows32.DeviceContexts.CreateDisplayDC();

			Bitmap tmpbmp = myDC.GetBMP(this.Bounds);
			myDC.Dispose();

			this.BackgroundImage = tmpbmp;
		}
		
		private void dlgFlash_Load(object sender, System.EventArgs e)
		{
			this.ResetBackImage();
		}
		
		private void dlgFlash_Activated(object sender, System.EventArgs e)
		{
			// The snapshot is retaken on each activation and painted right away.
			this.ResetBackImage();
			this.Refresh();
		}

		private void dlgFlash_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			myInstance = null;
		}
		#endregion
	}
}
