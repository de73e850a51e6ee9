/*
 * Asks the user for two strings in a modal dialog. The static InputBox2 creates the form, fills in
 * the title, labels, start values and optional checks, then shows it. The OK handler runs the
 * checks before closing, and the caller reads both text boxes only when the result is OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	/// Dialog asking for two strings, each under its own label.
	/// </summary>
	public class dlgInputBox2 : System.Windows.Forms.Form
	{
		private Label lblText1;
		private Label lblText2;
		private TextBox txtValue1;
		private TextBox txtValue2;
		private Button cmdOK;
		private Button cmdCancel;
		/// <summary>
		/// Each check is optional; null accepts any text in its box.
		/// </summary>
		private CheckStringHandler myCheck1 = null;
		private CheckStringHandler myCheck2 = null;

		public dlgInputBox2()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblText1 = new Label();
			this.txtValue1 = new TextBox();
			this.lblText2 = new Label();
			this.txtValue2 = new TextBox();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.SuspendLayout();

			this.lblText1.Location = new Point(8, 8);
			this.lblText1.Size = new Size(320, 16);
			this.txtValue1.Location = new Point(8, 26);
			this.txtValue1.Size = new Size(320, 21);
			this.txtValue1.TabIndex = 0;
			this.lblText2.Location = new Point(8, 56);
			this.lblText2.Size = new Size(320, 16);
			this.txtValue2.Location = new Point(8, 74);
			this.txtValue2.Size = new Size(320, 21);
			this.txtValue2.TabIndex = 1;

			this.cmdOK.Location = new Point(172, 106);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "确定(&O)";
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);

			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Location = new Point(253, 106);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "取消";

			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new Size(336, 138);
			this.Controls.Add(this.lblText1);
			this.Controls.Add(this.txtValue1);
			this.Controls.Add(this.lblText2);
			this.Controls.Add(this.txtValue2);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Closes with OK only when both values pass their checks; a refused value gets the
		/// focus.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			// The checks run in order, so a refused first value stops before the second is checked
			// and the dialog stays open.
			if(myCheck1!=null && !myCheck1(txtValue1.Text))
			{
				txtValue1.Focus();
				return;
			}
			if(myCheck2!=null && !myCheck2(txtValue2.Text))
			{
				txtValue2.Focus();
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		public static string[] InputBox2(string strTitle,string strLabel1,string strLabel2)
		{
			return InputBox2(strTitle,strLabel1,strLabel2,"","",null,null);
		}

		/// <summary>
		/// Shows the dialog; returns { value 1, value 2 }, or null when cancelled.
		/// </summary>
		public static string[] InputBox2(string strTitle,string strLabel1,string strLabel2,string strValue1,string strValue2,CheckStringHandler Check1,CheckStringHandler Check2)
		{
			// The values are read inside the using block, before the form is disposed.
			using(dlgInputBox2 dlg = new dlgInputBox2())
			{
				dlg.Text = strTitle;
				dlg.lblText1.Text = strLabel1;
				dlg.lblText2.Text = strLabel2;
				dlg.txtValue1.Text = strValue1;
				dlg.txtValue2.Text = strValue2;
				dlg.myCheck1 = Check1;
				dlg.myCheck2 = Check2;
				// Any result but OK, such as the Cancel button, returns null.
				if(dlg.ShowDialog()==DialogResult.OK)
					return new string[]{dlg.txtValue1.Text,dlg.txtValue2.Text};
				return null;
			}
		}
	}
}
