/*
 * Each test gets its own designer form, shown, with the document taken from a private field of
 * frmDesignerBase. Helpers replay user steps without input events: Create repeats the create
 * tool's steps, LabelEdit a caption double click and Enter, ClickToolButton a toolbar press, and
 * Open what the open action does after its dialog. Saved files go to the temp folder under unique
 * names and are deleted in finally blocks. The PostgreSQL tests need REPORTDESIGNER_TEST_PG to
 * hold the connection string without its Provider part.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DBStruct;
using JalroRia;
using PellaZo;
using TalvaRia;
using ZaldeRex;
using ZenviVio;
using Xunit;

namespace ReportDesigner.Tests
{
	// The database structure designer as `ReportDesigner.exe dbstruct` starts it: its form, its
	// document, toolbar, label edit, Code tab, PDM reader and the catalog reader on PostgreSQL.
	public class DBStructTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test has its own form and document.
		/// </summary>
		frmDBStructDesigner frm;
		DesignDBDocument doc;

		public DBStructTests()
		{
			// Set before the form is constructed, so the form is built against this resource file.
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			frm = new frmDBStructDesigner();
			frm.Show();
			doc = (DesignDBDocument)Field("myDesignDocument");
		}

		public void Dispose()
		{
			// Modified is cleared first, so Close finds nothing unsaved from the test's edits.
			doc.Modified = false;
			frm.Close();
			frm.Dispose();
		}

		object Field(string name)
		{
			// The fields are private to frmDesignerBase, and reflection does not return a base
			// class's private fields through a derived type, so the lookup names the declaring
			// type.
			return typeof(frmDesignerBase).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
		}

		// What DesignDocument.HandleMouseDown does with the create tool's tag once the mouse drag is done.
		DesignElement Create(DesignElementContainer parent, string tag, int x, int y)
		{
			return Create(parent, tag, x, y, 100, 20);
		}

		DesignElement Create(DesignElementContainer parent, string tag, int x, int y, int width, int height)
		{
			// Checking the nesting rule first makes a refused element fail here, not later as a
			// misplaced child.
			Assert.True(doc.CanCreateElement(parent, tag));
			DesignElement e = doc.CreateElement(tag);
			parent.Add(e);
			// Bounds are relative to the parent, because the element is added before they are set.
			// RefreshSize then lets the element size itself, as a field takes a table row.
			e.Bounds = new Rectangle(x, y, width, height);
			e.InitDesignProperty();
			e.RefreshSize();
			// RaiseAddEvent reports the new element, and SetCurrentObject selects it, as after a
			// real create.
			doc.RaiseAddEvent(e);
			doc.SetCurrentObject(e);
			return e;
		}

		// A double click on the element's caption, new text typed into the edit box, Enter.
		void LabelEdit(DesignElement e, int dx, int dy, string text)
		{
			// OnDoubleClick takes coordinates that include the document's own offset. A table at
			// (10,10) with dx 30 and dy 5 is hit at document offset plus (40,15), inside its
			// caption.
			doc.OnDoubleClick(doc.Left + e.AbsLeft + dx, doc.Top + e.AbsTop + dy);
			// The edit box is a TextBox child of the control the document is bound to. FindTextBox
			// searches one level only, and null means the double click started no edit.
			TextBox box = FindTextBox(doc.VirtualControl.BindControl);
			Assert.NotNull(box);
			box.Text = text;
			doc.OnEndLabelEdit();
		}

		static TextBox FindTextBox(Control c)
		{
			foreach (Control child in c.Controls)
				if (child is TextBox)
					return (TextBox)child;
			return null;
		}

		void ClickToolButton(string command, bool pushed)
		{
			XToolbar toolbar = frm.myToolbar;
			// The pushed state is set before OnButtonClick, so the handler sees the state a real
			// press would leave.
			toolbar.SetPushed(command, pushed);
			toolbar.OnButtonClick(toolbar, toolbar.GetButton(command));
		}

		void Open(string file)
		{
			// As DesignerOpenAction does once its file dialog returns.
			DesignDocumentReader reader = doc.CreateReader();
			// The reader loads into the existing document. Modified is then cleared and the
			// document itself selected, and RefreshView updates the form.
			reader.Load(file);
			doc.Modified = false;
			doc.SetCurrentObject(doc);
			frm.RefreshView();
		}

		static DesignDBTableElement Table(DesignDBDocument d, string name)
		{
			// GetTable returns null for an unknown name; asserting here fails clearly instead of
			// with a null reference later.
			DesignDBTableElement t = d.GetTable(name);
			Assert.NotNull(t);
			return t;
		}

		[Fact]
		public void ToolbarCommandsHaveActionsAndTheSixElementImagesLoad()
		{
			DesignerActionCollection actions = (DesignerActionCollection)Field("myActions");
			foreach (XToolButton b in frm.myToolbar.AllButtons)
			{
				// Create-group buttons choose a tool rather than run an action, so they are
				// skipped. Every other button with a command must match an action by name.
				if (b.Command == null || b.Command.Length == 0 || b.Group == "create")
					continue;
				bool found = false;
				foreach (DesignerAction a in actions)
					found |= a.Name == b.Command;
				Assert.True(found, b.Command);
			}
			foreach (string tool in new string[] { "tablegroup", "table", "field", "fieldlink" })
				Assert.Equal("create", frm.myToolbar.GetButton(tool).Group);
			Assert.NotNull(frm.myToolbar.GetButton("openconnection"));
			// GetImageIndex gives 0..5; a missing image would shift the later ones.
			Assert.Equal(6, frm.Control.TreeView.ImageList.Images.Count);
		}

		[Fact]
		public void NestingRulesPlaceEachElementKind()
		{
			// The rules checked: table groups only in the document; tables in the document or a
			// group, not in a table; fields only in a table; field links only in the document;
			// report elements nowhere.
			DesignTableGroupElement group = new DesignTableGroupElement();
			DesignDBTableElement table = new DesignDBTableElement();
			Assert.True(doc.CanCreateElement(doc, "tablegroup"));
			Assert.False(doc.CanCreateElement(group, "tablegroup"));
			Assert.True(doc.CanCreateElement(doc, "table"));
			Assert.True(doc.CanCreateElement(group, "table"));
			Assert.False(doc.CanCreateElement(table, "table"));
			Assert.True(doc.CanCreateElement(table, "field"));
			Assert.False(doc.CanCreateElement(doc, "field"));
			Assert.False(doc.CanCreateElement(group, "field"));
			Assert.True(doc.CanCreateElement(doc, "fieldlink"));
			Assert.False(doc.CanCreateElement(table, "fieldlink"));
			Assert.False(doc.CanCreateElement(doc, "reportlabel"));
		}

		[Fact]
		public void CreatedStructureSavesAndReopensWithItsLinks()
		{
			// A GUID in the name keeps leftover or concurrent files from colliding.
			string file = Path.Combine(Path.GetTempPath(), "dbstruct-create-" + Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				// The 250x200 group at (10,10) holds orders at (20,20) inside it. Customer sits at
				// (300,200) in the document, outside the group.
				DesignTableGroupElement group = (DesignTableGroupElement)Create(doc, "tablegroup", 10, 10, 250, 200);
				DesignDBTableElement orders = (DesignDBTableElement)Create(group, "table", 20, 20, 120, 80);
				DesignDBFieldElement customerId = (DesignDBFieldElement)Create(orders, "field", 0, 0);
				DesignDBTableElement customer = (DesignDBTableElement)Create(doc, "table", 300, 200, 120, 80);
				DesignDBFieldElement id = (DesignDBFieldElement)Create(customer, "field", 0, 0);
				LabelEdit(customer, 30, 5, "customer");
				LabelEdit(id, 5, 5, "id");
				id.PrimaryKey = true;
				// The link is drawn from one field to the other.
				DesignDBFieldLinkElement link = (DesignDBFieldLinkElement)Create(doc, "fieldlink", 0, 0);
				// Each endpoint is 5 px inside a field. InnerCallPositionChange resolves the
				// points to the fields under them as Element1 and Element2.
				link.P1 = new Point(customerId.AbsLeft + 5, customerId.AbsTop + 5);
				link.P2 = new Point(id.AbsLeft + 5, id.AbsTop + 5);
				link.InnerCallPositionChange();
				Assert.Same(customerId, link.Element1);
				Assert.Same(id, link.Element2);

				doc.FileName = file;
				// The test sets the file name so save writes without asking for one. HandleCommand
				// returns true when handled, and saving clears Modified.
				Assert.True(frm.HandleCommand("save"));
				Assert.False(doc.Modified);
				// Clearing before reopening proves that everything below comes back from the file.
				doc.Clear();
				Open(file);

				// The top level holds the group, customer and the link. Unrenamed elements get
				// numbered ids per kind: tablegroup1 for the first group and table1 for orders.
				Assert.Equal(3, doc.Items.Count);
				DesignTableGroupElement group2 = (DesignTableGroupElement)doc.Items[0];
				Assert.Equal("tablegroup1", group2.ID);
				DesignDBTableElement orders2 = group2.GetTable("table1");
				Assert.NotNull(orders2);
				Assert.Same(Table(doc, "customer"), doc.Items[1]);
				DesignDBFieldElement id2 = doc.GetField("customer.id");
				Assert.True(id2.PrimaryKey);
				Assert.Equal(4, doc.GetImageIndex(id2));
				DesignDBFieldLinkElement link2 = (DesignDBFieldLinkElement)doc.Items[2];
				// After reload, the link's first end is orders' first field, so link ends survive
				// by identity and not only by position.
				Assert.Same(orders2.Items[0], link2.Element1);
				Assert.Same(id2, link2.Element2);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void LabelEditChangesNamesOrWithTheToolbarButtonDescriptions()
		{
			DesignDBTableElement table = (DesignDBTableElement)Create(doc, "table", 10, 10, 120, 80);
			DesignDBFieldElement field = (DesignDBFieldElement)Create(table, "field", 0, 0);
			LabelEdit(table, 30, 5, "orders");
			LabelEdit(field, 5, 5, "total_amount");
			// With the default ObjectName mode, label edits rename: TName for a table, FName for a
			// field.
			Assert.Equal("orders", table.TName);
			Assert.Equal("total_amount", field.FName);
			// The renamed field is laid out as the table's first row.
			Assert.Equal(new Rectangle(0, 0, table.Width, 20), field.Bounds);
			// One field row of height 20 gives a client height of 20.
			Assert.Equal(20, table.ClientHeight);

			// A pushed button switches to ObjectDesc, where label edits write Desc and leave TName
			// alone.
			ClickToolButton("labeleditdesc", true);
			Assert.Equal(LabelEditMode.ObjectDesc, doc.LabelEditMode);
			// A new selection keeps the button pushed.
			doc.SetCurrentObject(doc);
			Assert.True(frm.myToolbar.GetPushed("labeleditdesc"));
			LabelEdit(table, 30, 5, "Orders of a customer");
			LabelEdit(field, 5, 5, "Amount due");
			Assert.Equal("orders", table.TName);
			Assert.Equal("Orders of a customer", table.Desc);
			Assert.Equal("Amount due", field.Desc);

			ClickToolButton("labeleditdesc", false);
			// Releasing the button returns to ObjectName.
			Assert.Equal(LabelEditMode.ObjectName, doc.LabelEditMode);
		}

		[Fact]
		public void GridOffersTypeAndFormatChoicesForFields()
		{
			DesignDBTableElement table = (DesignDBTableElement)Create(doc, "table", 10, 10, 120, 80);
			DesignDBFieldElement field = (DesignDBFieldElement)Create(table, "field", 0, 0);
			doc.SetCurrentObject(field);
			// The property list is keyed by property name; ftype offers type names and fformat
			// offers format names.
			PropertyListItemCollection items = frm.Control.PropertyList.Items;
			Assert.Contains("varchar", ((PropertyStringItem)items["ftype"]).ListItems);
			Assert.Contains("DateTime", ((PropertyStringItem)items["fformat"]).ListItems);
		}

		[Fact]
		public void CodeTabTemplateSeesFieldTypeFlagsAndSavedFilesDoNot()
		{
			string stem = Path.Combine(Path.GetTempPath(), "dbstruct-code-" + Guid.NewGuid().ToString("N"));
			try
			{
				// For each field the template prints fname, a colon, then isstring and isinteger.
				// nvarchar gives 1 and 0 and int gives 0 and 1, hence "name:10;id:01;".
				File.WriteAllText(stem + ".xsl", "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
					+ "<xsl:output method='text'/><xsl:template match='/'><xsl:for-each select='//field'>"
					+ "<xsl:value-of select='fname'/>:<xsl:value-of select='isstring'/><xsl:value-of select='isinteger'/>;"
					+ "</xsl:for-each></xsl:template></xsl:stylesheet>");
				DesignDBTableElement table = (DesignDBTableElement)Create(doc, "table", 10, 10, 120, 80);
				DesignDBFieldElement name = (DesignDBFieldElement)Create(table, "field", 0, 0);
				name.FName = "name";
				name.FType = "nvarchar";
				DesignDBFieldElement id = (DesignDBFieldElement)Create(table, "field", 0, 20);
				id.FName = "id";
				id.FType = "int";
				ComboBox templates = (ComboBox)Field("cboTemplate");
				// The item is the full path stem without .xsl; selecting it runs the template on
				// the current document.
				templates.Items.Add(stem);
				templates.SelectedIndex = templates.Items.Count - 1;
				Assert.Equal("name:10;id:01;", ((Control)Field("myText")).Text);

				doc.FileName = stem + ".xml";
				frm.HandleCommand("save");
				// The type flags appear only in the XML handed to templates and never reach the
				// saved file.
				Assert.DoesNotContain("isstring", File.ReadAllText(stem + ".xml"));
			}
			finally
			{
				File.Delete(stem + ".xsl");
				File.Delete(stem + ".xml");
			}
		}

		[Fact]
		public void PdmFileOpensAsItsTablesFieldsKeysAndPlaces()
		{
			Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sample.pdm"));
			// A PDM is imported, not opened as a design file, so there is no file name and the
			// document is flagged PDMStyle.
			Assert.Null(doc.FileName);
			Assert.True(doc.PDMStyle);
			DesignTableGroupElement group = (DesignTableGroupElement)doc.Items[0];
			Assert.Equal("SHOP", group.ID);
			DesignDBTableElement customer = Table(doc, "customer");
			DesignDBTableElement orders = Table(doc, "orders");
			Assert.Same(group, customer.Parent);
			Assert.Equal("Customer", customer.Desc);
			Assert.Equal("Buyers", customer.Remark);
			Assert.Equal(new string[] { "id", "name" }, customer.GetFieldNames());
			DesignDBFieldElement id = customer.GetField("id");
			// The primary key is also indexed and not nullable. customer_id below is indexed
			// without being a key.
			Assert.True(id.PrimaryKey && id.Indexed && !id.Nullable);
			Assert.Equal("int", id.FType);
			DesignDBFieldElement name = customer.GetField("name");
			Assert.Equal("varchar", name.FType);
			Assert.Equal("40", name.FWidth);
			Assert.True(name.Nullable && !name.PrimaryKey && !name.Indexed);
			DesignDBFieldElement customerId = orders.GetField("customer_id");
			Assert.True(customerId.Indexed && !customerId.PrimaryKey);
			// The reference's join is a link from the child's column to the parent's.
			DesignDBFieldLinkElement link = (DesignDBFieldLinkElement)doc.Items[1];
			Assert.Same(customerId, link.Element1);
			Assert.Same(id, link.Element2);
			// Both symbols have the same top and orders lies to the right of customer.
			Assert.Equal(customer.Top, orders.Top);
			Assert.True(orders.Left > customer.Right);
		}

		[Fact]
		public void PdmFieldsKeepTheirLinksOnceSavedAndReopened()
		{
			string file = Path.Combine(Path.GetTempPath(), "dbstruct-pdm-" + Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sample.pdm"));
				doc.FileName = file;
				frm.HandleCommand("save");
				doc.Clear();
				Open(file);
				DesignDBFieldLinkElement link = (DesignDBFieldLinkElement)doc.Items[1];
				Assert.Same(doc.GetField("orders.customer_id"), link.Element1);
				Assert.Same(doc.GetField("customer.id"), link.Element2);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void PostgreSqlSchemaReadsIntoTheDocument()
		{
			// The test fails rather than skips when the variable is unset.
			string pg = Environment.GetEnvironmentVariable("REPORTDESIGNER_TEST_PG");
			Assert.False(string.IsNullOrEmpty(pg), "REPORTDESIGNER_TEST_PG is not set");
			// The connection dialog's PostgreSQL type, created as its OK button does.
			using (IDbConnection conn = ConnectionHelper.CreateConnection("Provider=Npgsql;" + pg))
			{
				conn.Open();
				// The tables live in their own schema, dropped with CASCADE first, so a rerun
				// after a failed run starts clean. The finally below drops it again after reading.
				Execute(conn, "DROP SCHEMA IF EXISTS dbstruct_test CASCADE; CREATE SCHEMA dbstruct_test;"
					+ " CREATE TABLE dbstruct_test.dbstruct_dept(id integer PRIMARY KEY, name varchar(30) NOT NULL UNIQUE);"
					+ " CREATE TABLE dbstruct_test.dbstruct_emp(id integer PRIMARY KEY, dept_id integer, salary numeric(10,2), note text);"
					+ " COMMENT ON COLUMN dbstruct_test.dbstruct_emp.salary IS 'Monthly pay';");
				try
				{
					// OpenConnection's order: a connection that is neither Oracle nor Jet reads as SQL Server does.
					Assert.False(ConnectionHelper.IsOracle(conn) || ConnectionHelper.IsJet40(conn));
					doc.LoadFromSQLServer(conn);
				}
				finally
				{
					Execute(conn, "DROP SCHEMA dbstruct_test CASCADE");
				}
			}
			DesignDBTableElement dept = Table(doc, "dbstruct_dept");
			DesignDBTableElement emp = Table(doc, "dbstruct_emp");
			Assert.Equal(new string[] { "id", "name" }, dept.GetFieldNames());
			Assert.Equal(new string[] { "id", "dept_id", "salary", "note" }, emp.GetFieldNames());
			DesignDBFieldElement name = dept.GetField("name");
			// FType is the catalog's type name. The width comes from varchar(30); numeric(10,2)
			// gives "10,2" and integer gives no width. UNIQUE makes name Indexed. Without a column
			// comment Desc falls back to the column name, while salary takes its comment.
			Assert.Equal("character varying", name.FType);
			Assert.Equal("30", name.FWidth);
			Assert.True(!name.Nullable && name.Indexed && !name.PrimaryKey);
			Assert.Equal("name", name.Desc);
			DesignDBFieldElement id = emp.GetField("id");
			Assert.True(id.PrimaryKey && id.Indexed && !id.Nullable);
			Assert.Null(id.FWidth);
			Assert.Equal("10,2", emp.GetField("salary").FWidth);
			Assert.Equal("Monthly pay", emp.GetField("salary").Desc);
			Assert.True(emp.GetField("note").Nullable);
			// The read tables are sized to their rows and laid out side by side.
			Assert.Equal(4 * 20, emp.ClientHeight);
			Assert.False(emp.Bounds.IntersectsWith(dept.Bounds));
		}

		[Fact]
		public void DatabaseReadThroughTheConnectionDialogLeavesNoFileName()
		{
			// The file name is set and shown in the title, so the test can check that reading from
			// a database drops both.
			doc.FileName = Path.Combine(Path.GetTempPath(), "s2.xml");
			frm.UpdateFormText();
			doc.ConnectionString = "Provider=Npgsql;" + Environment.GetEnvironmentVariable("REPORTDESIGNER_TEST_PG");
			// The dialog shows the document's connection string; OK is pressed once it is up.
			EventHandler ok = delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is dlgOpenConnection)
					{
						((Button)f.AcceptButton).PerformClick();
						break;
					}
			};
			Application.Idle += ok;
			try
			{
				frm.HandleCommand("openconnection");
			}
			finally
			{
				// Removed in finally so the handler cannot fire in later tests.
				Application.Idle -= ok;
			}
			Assert.Null(doc.FileName);
			Assert.DoesNotContain("s2.xml", frm.Text);
		}

		static void Execute(IDbConnection conn, string sql)
		{
			// One command can carry several statements separated by semicolons, as the schema
			// setup does.
			using (IDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = sql;
				cmd.ExecuteNonQuery();
			}
		}
	}
}
