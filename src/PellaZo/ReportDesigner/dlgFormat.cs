/*
 * Dialog for choosing a data format string. On load the tree gets a first untagged node, the
 * entries AppResource supplies for "datasourceformat", and one node per document variable under
 * the node tagged "var", then the node matching InputFormatString is selected. Picking a node
 * copies its tag into the text box; OK returns that text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataSourceDom;

namespace PellaZo.ReportDesigner
{
	/// <summary>
	/// dlgFromat 的摘要说明。
	/// </summary>
	internal class dlgFormat : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView tvwFormat;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtFormat;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;
		
		private DataSourceDocument myDocument = null;
		public DataSourceDocument Document
		{
			get
			{
				return myDocument;
			}
			set
			{
				myDocument = value;
			}
		}
		string strInputFormatString ="";
		public string InputFormatString
		{
			get
			{
				return strInputFormatString;
			}
			set
			{
				strInputFormatString =value;
			}
		}


		public dlgFormat()
		{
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
            tvwFormat = new System.Windows.Forms.TreeView();
            label2 = new System.Windows.Forms.Label();
            txtFormat = new System.Windows.Forms.TextBox();
            cmdOK = new System.Windows.Forms.Button();
            cmdCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(16, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(91, 17);
            label1.TabIndex = 0;
            label1.Text = "数据源数据格式";
            // 
            // tvwFormat
            // 
            tvwFormat.HideSelection = false;
            tvwFormat.ImageIndex = -1;
            tvwFormat.Location = new System.Drawing.Point(16, 32);
            tvwFormat.Name = "tvwFormat";
            tvwFormat.SelectedImageIndex = -1;
            tvwFormat.Size = new System.Drawing.Size(416, 264);
            tvwFormat.TabIndex = 1;
            tvwFormat.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(tvwFormat_AfterSelect);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(16, 312);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(85, 17);
            label2.TabIndex = 2;
            label2.Text = "格式化字符串:";
            // 
            // txtFormat
            // 
            txtFormat.HideSelection = false;
            txtFormat.Location = new System.Drawing.Point(104, 312);
            txtFormat.Name = "txtFormat";
            txtFormat.Size = new System.Drawing.Size(328, 21);
            txtFormat.TabIndex = 3;
            txtFormat.Text = "";
            // 
            // cmdOK
            // 
            cmdOK.Location = new System.Drawing.Point(280, 352);
            cmdOK.Name = "cmdOK";
            cmdOK.TabIndex = 4;
            cmdOK.Text = "确定(&O)";
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.Location = new System.Drawing.Point(368, 352);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.TabIndex = 5;
            cmdCancel.Text = "取消(&C)";
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            // 
            // dlgFormat
            // 
            AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            ClientSize = new System.Drawing.Size(450, 383);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(txtFormat);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(tvwFormat);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dlgFormat";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "数据格式";
            Load += new System.EventHandler(dlgFormat_Load);
            ResumeLayout(false);

		}
		#endregion

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
            Close();
		}

		private void dlgFormat_Load(object sender, System.EventArgs e)
		{
			// This node has no Tag, so selecting it empties the text box, since
			// Convert.ToString(null) gives "".
			tvwFormat.Nodes.Add(new TreeNode("无设置"));
			AppResource.Instance.FillTreeView(tvwFormat,"datasourceformat");
			if (myDocument != null && myDocument.Variables.Count>0)
			{
				// Only the first top-level node tagged "var" gets the variables; each child's tag
				// is "var:" plus the variable value.
				foreach(TreeNode node in tvwFormat.Nodes)
					if ("var".Equals(node.Tag ))
					{
						for (int i=0;i < myDocument.Variables.Count;i++)
						{
							TreeNode sub = new TreeNode(myDocument.Variables[i].Value );
							sub.Tag = "var:" + myDocument.Variables[i].Value ;
							node.Nodes.Add(sub);
						}
						node.Expand();
						break;
					}
			}
			if (strInputFormatString!=null && strInputFormatString.Length>0)
			{
				SetNode(tvwFormat.Nodes,strInputFormatString);
			}
			// Selections made in SetNode fire AfterSelect, which overwrites the text box with a
			// tag, so the exact input is restored here.
			this.txtFormat.Text = strInputFormatString;
		}

		/// <summary>
		/// Selects every node whose string tag is a prefix of txt, depth-first, so the last match
		/// wins: for "var:Total" the "var" node is selected, then its "var:Total" child. Nodes
		/// without a string tag are skipped with their children.
		/// </summary>
		private void SetNode(TreeNodeCollection nodes,string txt)
		{
			string str;
			foreach(TreeNode node in nodes)
			{
				str = node.Tag as string;
				if (str!=null)
				{
					if (txt.StartsWith(str))
						tvwFormat.SelectedNode = node;
					SetNode(node.Nodes,txt);
				}
			}
                
		}

		private void tvwFormat_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (tvwFormat.SelectedNode != null)
				this.txtFormat.Text = Convert.ToString(tvwFormat.SelectedNode.Tag);
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			strInputFormatString = txtFormat.Text ;
			this.DialogResult = System.Windows.Forms.DialogResult.OK ;
            Close();
		}
	}
}
