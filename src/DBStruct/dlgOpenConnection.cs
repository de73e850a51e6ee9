using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZaldeRex;

namespace DBStruct
{
	/// <summary>
	/// Edits a connection string; picking a database type fills in a template for it. With
	/// AutoCreateConnection, OK also creates the connection (closed) through ConnectionHelper and
	/// stays open when that fails.
	/// </summary>
	public class dlgOpenConnection : System.Windows.Forms.Form
	{
		/// <summary>
		/// Database types the dialog offers.
		/// </summary>
		[Flags]
		public enum SuppertDBTypeConst
		{
			/// <summary>
			/// Each value is its own bit, so any set of types can be combined and tested with
			/// &amp;.
			/// </summary>
			SQLServer = 1,
			Oracle = 2,
			Jet40 = 4,
			PostgreSQL = 8,
			All = SQLServer | Oracle | Jet40 | PostgreSQL
		}

		private System.Windows.Forms.Label lblDBType;
		private System.Windows.Forms.ComboBox cboDBType;
		private System.Windows.Forms.Label lblConnectionString;
		private System.Windows.Forms.TextBox txtConnectionString;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private string strConnectionString = null;
		private bool bolAutoCreateConnection = false;
		/// <summary>
		/// Every type is offered unless SuppertDBType is set before the form loads.
		/// </summary>
		private SuppertDBTypeConst intSuppertDBType = SuppertDBTypeConst.All;
		private IDbConnection myConnection = null;
		/// <summary>
		/// Templates of the types in the combo box, in its order.
		/// </summary>
		private ArrayList myTemplates = new ArrayList();

		/// <summary>
		/// Starts as Cancel, so closing the window reports Cancel.
		/// </summary>
		public dlgOpenConnection()
		{
			this.DialogResult = DialogResult.Cancel;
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
			this.lblDBType = new System.Windows.Forms.Label();
			this.cboDBType = new System.Windows.Forms.ComboBox();
			this.lblConnectionString = new System.Windows.Forms.Label();
			this.txtConnectionString = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDBType
			// 
			this.lblDBType.Location = new System.Drawing.Point(8, 12);
			this.lblDBType.Name = "lblDBType";
			this.lblDBType.Size = new System.Drawing.Size(96, 20);
			this.lblDBType.TabIndex = 0;
			this.lblDBType.Text = "数据库类型(&T)";
			// 
			// cboDBType
			// 
			this.cboDBType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDBType.Location = new System.Drawing.Point(112, 8);
			this.cboDBType.Name = "cboDBType";
			this.cboDBType.Size = new System.Drawing.Size(224, 20);
			this.cboDBType.TabIndex = 1;
			this.cboDBType.SelectionChangeCommitted += new System.EventHandler(this.cboDBType_SelectionChangeCommitted);
			// 
			// lblConnectionString
			// 
			this.lblConnectionString.Location = new System.Drawing.Point(8, 40);
			this.lblConnectionString.Name = "lblConnectionString";
			this.lblConnectionString.Size = new System.Drawing.Size(96, 20);
			this.lblConnectionString.TabIndex = 2;
			this.lblConnectionString.Text = "连接字符串(&S)";
			// 
			// txtConnectionString
			// 
			this.txtConnectionString.Location = new System.Drawing.Point(8, 64);
			this.txtConnectionString.Multiline = true;
			this.txtConnectionString.Name = "txtConnectionString";
			this.txtConnectionString.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtConnectionString.Size = new System.Drawing.Size(416, 96);
			this.txtConnectionString.TabIndex = 3;
			this.txtConnectionString.Text = "";
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(256, 172);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "确定(&O)";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(344, 172);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "取消(&C)";
			// 
			// dlgOpenConnection
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(432, 205);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.txtConnectionString);
			this.Controls.Add(this.lblConnectionString);
			this.Controls.Add(this.cboDBType);
			this.Controls.Add(this.lblDBType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgOpenConnection";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "打开数据库连接";
			this.Load += new System.EventHandler(this.dlgOpenConnection_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The connection string shown; after OK the one entered.
		/// </summary>
		public string ConnectionString
		{
			get
			{
				return strConnectionString;
			}
			set
			{
				strConnectionString = value;
			}
		}

		/// <summary>
		/// Whether OK creates CreatedConnection.
		/// </summary>
		public bool AutoCreateConnection
		{
			set
			{
				bolAutoCreateConnection = value;
			}
		}

		/// <summary>
		/// The database types offered.
		/// </summary>
		public SuppertDBTypeConst SuppertDBType
		{
			set
			{
				intSuppertDBType = value;
			}
		}

		/// <summary>
		/// The connection created on OK, not opened; null without AutoCreateConnection.
		/// </summary>
		public IDbConnection CreatedConnection
		{
			get
			{
				return myConnection;
			}
		}

		private void AddDBType(SuppertDBTypeConst type, string name, string template)
		{
			// A type is added only when all of its bits are in the set; with no bits set the list
			// stays empty.
			if ((intSuppertDBType & type) == type)
			{
				// The name and its template are added together, so combo index i always matches
				// myTemplates[i].
				cboDBType.Items.Add(name);
				myTemplates.Add(template);
			}
		}

		private void dlgOpenConnection_Load(object sender, System.EventArgs e)
		{
			AddDBType(SuppertDBTypeConst.SQLServer, "SQL Server", "Provider=SQLOLEDB;Data Source=(local);Initial Catalog=;User ID=sa;Password=");
			AddDBType(SuppertDBTypeConst.Oracle, "Oracle", "Provider=OraOLEDB.Oracle;Data Source=;User ID=;Password=");
			AddDBType(SuppertDBTypeConst.Jet40, "Access (Jet 4.0)", "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=");
			AddDBType(SuppertDBTypeConst.PostgreSQL, "PostgreSQL", "Provider=Npgsql;Host=localhost;Port=5432;Database=;Username=;Password=");
			// Shows the ConnectionString set before ShowDialog; picking a type later replaces it.
			txtConnectionString.Text = strConnectionString;
		}

		/// <summary>
		/// SelectionChangeCommitted is raised only by the user's pick, not by code that sets
		/// SelectedIndex.
		/// </summary>
		private void cboDBType_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (cboDBType.SelectedIndex >= 0)
				txtConnectionString.Text = (string)myTemplates[cboDBType.SelectedIndex];
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// The trimmed text is both what is created and what ConnectionString holds after OK.
			string strConn = txtConnectionString.Text.Trim();
			if (bolAutoCreateConnection)
			{
				IDbConnection conn = null;
				try
				{
					// On an exception the message is shown and the dialog stays open, with nothing
					// stored.
					conn = ConnectionHelper.CreateConnection(strConn);
				}
				catch (Exception ext)
				{
					MessageBox.Show(this, ext.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// A null connection is reported as a missing Provider entry and also keeps the
				// dialog open.
				if (conn == null)
				{
					MessageBox.Show(this, "连接字符串中缺少 Provider 项。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// CreatedConnection is set only once creation succeeds.
				myConnection = conn;
			}
			// ConnectionString changes only here, so Cancel keeps the value set by the caller.
			strConnectionString = strConn;
			// Replaces the Cancel result set in the constructor.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
