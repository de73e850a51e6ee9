/*
 * Drives the report designer window without a message loop: it creates elements, presses the
 * mouse, runs toolbar commands, and then checks element bounds, the selection, the tree and
 * property grid bindings, and drawn pixels. Each test builds a fresh window with Start, which can
 * load report XML, and disposes it in a finally block. The helpers stand in for input a test
 * cannot produce. Click flips a push button before the toolbar handles it, and Make repeats the
 * steps that follow a creating drag. Over gives a point just inside an element, and Picture
 * renders the page with design mode briefly off. Field reads non-public fields so private panels
 * and dialog controls can be reached.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using JalroRia;
using PellaZo;
using PellaZo.Report;
using ZenviVio;
using Xunit;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// Editing in the designer window: create tools, selection and the mouse, the align commands,
	/// the clipboard, zoom and the preview. A drag runs a modal mouse capture that a test cannot
	/// hold a button for, so the tests take the paths around it or the code that follows it.
	/// </summary>
	public class DesignerEditTests
	{
		// Three labels: a is the reference (current) element of the align commands.
		const string ThreeLabels = "<reportdocument version=\"1.0\"><ReportItems>"
			+ "<reportlabel><id>a</id><left>100</left><top>100</top><width>100</width><height>40</height><text>A</text></reportlabel>"
			+ "<reportlabel><id>b</id><left>20</left><top>200</top><width>60</width><height>20</height><text>B</text></reportlabel>"
			+ "<reportlabel><id>c</id><left>300</left><top>320</top><width>80</width><height>30</height><text>C</text></reportlabel>"
			+ "</ReportItems></reportdocument>";

		/// <summary>
		/// Starts the designer as Program.Main does, without the message loop, and loads the XML.
		/// </summary>
		internal static frmReportDesigner Start(string xml)
		{
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			frmReportDesigner frm = new frmReportDesigner();
			// Show comes before AfterLoad, so the window and its child controls have their handles
			// when the post-load setup runs.
			frm.Show();
			frm.AfterLoad();
			if (xml != null)
			{
				XmlDocument x = new XmlDocument();
				x.LoadXml(xml);
				frm.Control.Document.FromXML(x.DocumentElement);
				// RefreshView comes after FromXML so the window reflects the loaded items before
				// any test reads the tree or grid.
				frm.RefreshView();
			}
			return frm;
		}

		static object Field(object o, string name)
		{
			// The loop climbs from the runtime type through each base type because GetField with
			// these flags does not return private fields declared on a base class; the helper
			// returns null when no type in the chain has the field.
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return f.GetValue(o);
			}
			return null;
		}

		/// <summary>
		/// A click on a toolbar button, as XToolbar hands it on: a push button flips first.
		/// </summary>
		static void Click(frmReportDesigner frm, string command)
		{
			XToolButton button = frm.myToolbar.GetButton(command);
			// A push button's state is toggled before OnButtonClick, so the handler sees the state
			// the click leaves. For example, the pushed preview button is already unpushed when
			// the toolbar acts on it.
			if (button.IsPushButton)
				button.Pushed = !button.Pushed;
			frm.myToolbar.OnButtonClick(frm.myToolbar, button);
		}

		/// <summary>
		/// Client point of the design view over an element (zoom 1, not scrolled).
		/// </summary>
		static Point Over(DesignDocument doc, DesignElement e)
		{
			Rectangle r = e.AbsBounds;
			// Only the client offset is added, with no zoom factor or scroll position, then 5
			// pixels inward. For b at (20,200) this gives (25 + ClientLeft, 205 + ClientTop).
			return new Point(r.Left + doc.ClientLeft + 5, r.Top + doc.ClientTop + 5);
		}

		/// <summary>
		/// What DesignDocument.HandleMouseDown does with the two corners a creating drag captured.
		/// </summary>
		static DesignElement Make(DesignDocument doc, DesignElementContainer container, string tag, Rectangle r)
		{
			DesignElement element = doc.CreateElement(tag);
			container.Add(element);
			// A line takes its two end points from the rectangle's corners instead of Bounds, and
			// InnerCallPositionChange follows once both points are set.
			if (element is DesignLineElement)
			{
				((DesignLineElement)element).P1 = r.Location;
				((DesignLineElement)element).P2 = new Point(r.Right, r.Bottom);
				((DesignLineElement)element).InnerCallPositionChange();
			}
			else
				element.Bounds = r;
			// InitDesignProperty runs after the element is placed and sized. For a table it opens
			// the insert-table dialog, which the table test answers with a timer while Make is
			// still running.
			element.InitDesignProperty();
			element.RefreshSize();
			// The selection is cleared before the add event and SetCurrentObject, so only the new
			// element ends up selected.
			container.ClearSelection();
			doc.RaiseAddEvent(element);
			doc.SetCurrentObject(element);
			return element;
		}

		/// <summary>
		/// The page drawn as the save-image command draws it; returns its near-black pixels.
		/// </summary>
		static Bitmap Picture(DesignDocument doc)
		{
			// Design mode is off only for the CreateBMP call. The second argument is the margin
			// around the content, here 0.
			doc.DesignMode = false;
			Bitmap bmp = doc.CreateBMP(1f, 0);
			doc.DesignMode = true;
			return bmp;
		}

		static bool Dark(Color c)
		{
			// A pixel counts as dark only when all three channels are under 100. Black text and
			// bars count; white, and yellow with R and G at 255, do not.
			return c.R < 100 && c.G < 100 && c.B < 100;
		}

		// Job 1 -------------------------------------------------------------------------------

		[Fact]
		public void EachCreateToolNamesAnElementAndAPressWithoutDragReturnsToPoint()
		{
			frmReportDesigner frm = Start(null);
			try
			{
				DesignDocument doc = frm.Control.Document;
				int n = 0;
				foreach (XToolButton button in frm.myToolbar.AllButtons)
				{
					// Point and move belong to the create group but create nothing, so they are
					// skipped; the 14 that remain each name an element tag.
					if (button.Group != "create" || button.Command == "point" || button.Command == "move")
						continue;
					n++;
					Assert.Equal(button.Command, doc.CreateElement(button.Command).TagName);
					Click(frm, button.Command);
					// The create tools fill two toolbar rows; one group all the same.
					Assert.False(frm.myToolbar.GetPushed("point"), button.Command);
					// A press at (60,60) with no drag after it returns the toolbar to point and
					// unpushes the tool; it creates nothing, so Items is still empty at the end.
					doc.HandleMouseDown(60, 60, MouseButtons.Left);
					Assert.True(frm.myToolbar.GetPushed("point"), button.Command);
					Assert.False(button.Pushed, button.Command);
				}
				Assert.Equal(14, n);
				Assert.Equal(0, doc.Items.Count);
			}
			finally
			{
				frm.Dispose();
			}
		}

		[Fact]
		public void CreatedElementsSitAtTheirPlaceSelectedInTreeAndGrid()
		{
			frmReportDesigner frm = Start(null);
			try
			{
				DesignDocument doc = frm.Control.Document;
				// The panel and the pie are made first so that a dock layout can go into the panel
				// and a pie item into the pie; every other tag goes onto the page.
				DesignElement panel = Make(doc, doc, "reportpanel", new Rectangle(10, 300, 150, 100));
				DesignElement pie = Make(doc, doc, "reportpie", new Rectangle(200, 300, 100, 100));
				string[] tags = { "reportlabel", "reporttext", "reportbarcode", "reportimage", "reportline", "reportcheckbox",
					"subreport", "reportpietext", "reportflowlayout", "reportdocklayout", "reportpieitem" };
				for (int i = 0; i < tags.Length; i++)
				{
					DesignElementContainer container = tags[i] == "reportdocklayout" ? (DesignElementContainer)panel
						: tags[i] == "reportpieitem" ? (DesignElementContainer)pie : doc;
					// Each element gets its own spot, 40 further right and 20 further down per
					// step. For i = 4 that is (170,100), 80 by 30.
					Rectangle r = new Rectangle(10 + 40 * i, 20 + 20 * i, 80, 30);
					DesignElement e = Make(doc, container, tags[i], r);
					Assert.Same(container, e.Parent);
					// Pie items are left out of the location check; only their parent, selection
					// and bindings are asserted.
					if (!(e is DesignPieItemElement))
						Assert.Equal(r.Location, e.Bounds.Location);
					Assert.True(e.Selected, tags[i]);
					Assert.Same(e, doc.CurrentObject);
					Assert.Same(e, frm.Control.TreeView.SelectedElement);
					Assert.Same(e, frm.Control.PropertyList.BindObject);
				}
				Assert.True(frm.myToolbar.GetPushed("point"));
				// A pie text in a panel that holds no pie is laid out and drawn all the same.
				Make(doc, (DesignElementContainer)panel, "reportpietext", new Rectangle(5, 5, 60, 20));
				Picture(doc).Dispose();
			}
			finally
			{
				frm.Dispose();
			}
		}

		[Fact]
		public void TableToolAsksRowsAndColumnsAndSplitsTheArea()
		{
			frmReportDesigner frm = Start(null);
			// A Windows Forms timer ticks on the UI thread while the modal dialog runs its own
			// message loop, so it can fill in and close the dialog that Make opens.
			Timer answer = new Timer();
			try
			{
				DesignDocument doc = frm.Control.Document;
				// The insert-table dialog is answered the way a user answers it: 2 rows, 4 columns, close.
				answer.Interval = 50;
				answer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f is dlgInsertTable)
						{
							// The timer stops before the dialog closes, so it answers only once.
							answer.Stop();
							((NumericUpDown)Field(f, "txtRows")).Value = 2;
							((NumericUpDown)Field(f, "txtCols")).Value = 4;
							f.Close();
							return;
						}
				};
				answer.Start();
				DesignTableElement table = (DesignTableElement)Make(doc, doc, "reporttable", new Rectangle(20, 20, 300, 90));
				// The area 300 wide and 90 high splits into 4 columns of 75 and 2 rows of 45.
				// GetCell(1, 3) is the last cell of the second row.
				Assert.Equal(2, table.Rows.Count);
				Assert.Equal(4, table.Columns.Count);
				Assert.Equal(75, table.GetCell(1, 3).Width);
				Assert.Equal(45, table.GetCell(1, 3).Height);
				Assert.NotNull(frm.Control.TreeView.GetNode(table.GetCell(1, 3)));
			}
			finally
			{
				answer.Dispose();
				frm.Dispose();
			}
		}

		[Fact]
		public void NewBarcodeIsCode128CAndShowsBars()
		{
			frmReportDesigner frm = Start(null);
			try
			{
				DesignDocument doc = frm.Control.Document;
				Make(doc, doc, "reportbarcode", new Rectangle(20, 20, 150, 50));
				Assert.Equal("Code128C", frm.Control.PropertyList.Items["barcodestyle"].DisplayValue);
				using (Bitmap bmp = Picture(doc))
				{
					int bars = 0;
					bool inBar = false;
					// The scan reads one pixel row a third of the way down and counts each change
					// from light to dark as a new bar; a Code128C pattern across 150 pixels is
					// expected to give at least 20.
					for (int x = 0; x < bmp.Width; x++)
					{
						bool dark = Dark(bmp.GetPixel(x, bmp.Height / 3));
						if (dark && !inBar)
							bars++;
						inBar = dark;
					}
					Assert.True(bars >= 20, bars + " bars");
				}
			}
			finally
			{
				frm.Dispose();
			}
		}

		// Job 2 -------------------------------------------------------------------------------

		[Fact]
		public void PressOnAnElementSelectsItInTreeAndGrid()
		{
			frmReportDesigner frm = Start(ThreeLabels);
			try
			{
				DesignDocument doc = frm.Control.Document;
				DesignElement a = doc.GetElementById("a");
				DesignElement b = doc.GetElementById("b");
				Point p = Over(doc, b);
				// Each press goes through HandleMouseDown at a point inside the element. Pressing
				// a afterwards makes it current and drops b from the selection.
				doc.HandleMouseDown(p.X, p.Y, MouseButtons.Left);
				Assert.Same(b, doc.CurrentObject);
				Assert.True(b.Selected);
				Assert.Same(b, frm.Control.TreeView.SelectedElement);
				Assert.Same(b, frm.Control.PropertyList.BindObject);
				p = Over(doc, a);
				doc.HandleMouseDown(p.X, p.Y, MouseButtons.Left);
				Assert.Same(a, doc.CurrentObject);
				Assert.False(b.Selected);
				// A press on the empty page selects the page.
				doc.HandleMouseDown(doc.ClientLeft + 250, doc.ClientTop + 30, MouseButtons.Left);
				Assert.Same(doc, doc.CurrentObject);
				Assert.False(a.Selected);
			}
			finally
			{
				frm.Dispose();
			}
		}

		[Fact]
		public void DragMovesWithTheBodyAndResizesWithAHandle()
		{
			Rectangle r = new Rectangle(100, 100, 60, 40);
			// Handle -1 is the body, so both offsets move the rectangle and its size stays: 100+10
			// and 100-5.
			Assert.Equal(new Rectangle(110, 95, 60, 40), DragRectangle.CalcuteDragRectangle(10, -5, -1, r));
			// Handle 4 is the bottom-right corner, 0 the top-left one, 3 the right edge.
			Assert.Equal(new Rectangle(100, 100, 70, 35), DragRectangle.CalcuteDragRectangle(10, -5, 4, r));
			// The top-left handle keeps the opposite corner fixed. Left becomes 110 and top 95, so
			// the width shrinks to 50 and the height grows to 45.
			Assert.Equal(new Rectangle(110, 95, 50, 45), DragRectangle.CalcuteDragRectangle(10, -5, 0, r));
			// The right-edge handle takes only the x offset; the -5 in y is ignored.
			Assert.Equal(new Rectangle(100, 100, 70, 40), DragRectangle.CalcuteDragRectangle(10, -5, 3, r));
		}

		[Fact]
		public void DraggedTableBordersResizeColumnAndRow()
		{
			frmReportDesigner frm = Start(null);
			try
			{
				DesignDocument doc = frm.Control.Document;
				DesignReportTable table = (DesignReportTable)doc.CreateElement("reporttable");
				doc.Add(table);
				// The table has two rows and three columns of 50 by 20; GetCell takes the row
				// first and then the column.
				table.InitTable(2, 3, 50, 20);
				DesignTableCellElement cell = table.GetCell(0, 0);
				// What a cell does once the capture of its right, then its bottom border ends.
				cell.LastOwnerColumn.ChangeSize(15, 0);
				table.ExecuteLayout();
				// Only row 0 grows, to 20+10 = 30; row 1 stays at 20.
				cell.LastOwnerRow.ChangeSize(0, 10);
				table.ExecuteLayout();
				Assert.Equal(65, table.GetCell(1, 0).Width);
				Assert.Equal(table.GetCell(0, 0).Right, table.GetCell(0, 1).Left);
				Assert.Equal(30, table.GetCell(0, 2).Height);
				Assert.Equal(20, table.GetCell(1, 2).Height);
			}
			finally
			{
				frm.Dispose();
			}
		}

		[Fact]
		public void DoubleClickEditsTheTextInPlace()
		{
			frmReportDesigner frm = Start(ThreeLabels);
			try
			{
				DesignDocument doc = frm.Control.Document;
				DesignElement b = doc.GetElementById("b");
				Point p = Over(doc, b);
				// A double click inside b puts a TextBox holding the label's text into the view
				// control. OnEndLabelEdit writes the box's text back to the label and removes the
				// box from the view.
				doc.OnDoubleClick(p.X, p.Y);
				TextBox editor = null;
				// The editor is found by type among the view's child controls; if there were
				// several text boxes, the last one would win.
				foreach (Control c in doc.BindControl.Controls)
					if (c is TextBox)
						editor = (TextBox)c;
				Assert.NotNull(editor);
				Assert.Equal("B", editor.Text);
				editor.Text = "changed";
				doc.OnEndLabelEdit();
				Assert.Equal("changed", ((DesignReportLabel)b).Text);
				Assert.DoesNotContain(editor, doc.BindControl.Controls.Cast<Control>());
			}
			finally
			{
				frm.Dispose();
			}
		}

		[Fact]
		public void MoveToolPansThePage()
		{
			frmReportDesigner frm = Start(null);
			try
			{
				DesignDocument doc = frm.Control.Document;
				ScrollableControl view = doc.BindControl;
				// Three zoomout commands enlarge the page, so the view has room to scroll for the
				// pan.
				for (int i = 0; i < 3; i++)
					frm.HandleCommand("zoomout");
				Click(frm, "move");
				Assert.True(doc.MouseDragMove);
				Point start = view.PointToScreen(new Point(200, 200));
				// The pan follows Cursor.Position, not the event coordinates. The cursor starts at
				// the screen point of (200,200) and then moves 40 left and 30 up, and the scroll
				// position is expected to move by the same amounts.
				Cursor.Position = start;
				doc.HandleMouseDown(200, 200, MouseButtons.Left);
				Assert.Equal(Point.Empty, view.AutoScrollPosition);
				Cursor.Position = new Point(start.X - 40, start.Y - 30);
				doc.HandleMouseMove(doc.CreateMouseEventArgs(new MouseEventArgs(MouseButtons.Left, 0, 160, 170, 0)));
				doc.HandleMouseUp(doc.CreateMouseEventArgs(new MouseEventArgs(MouseButtons.Left, 0, 160, 170, 0)));
				// The page follows the mouse; after the release moving the mouse pans no more.
				Assert.Equal(new Point(-40, -30), view.AutoScrollPosition);
				Cursor.Position = start;
				// A move with no button after the release leaves the scroll where it was, and the
				// move tool added no element.
				doc.HandleMouseMove(doc.CreateMouseEventArgs(new MouseEventArgs(MouseButtons.None, 0, 200, 200, 0)));
				Assert.Equal(new Point(-40, -30), view.AutoScrollPosition);
				Assert.Empty(doc.Items);
			}
			finally
			{
				frm.Dispose();
			}
		}

		// Job 3 -------------------------------------------------------------------------------

		[Theory]
		[InlineData("alignleft", "b", 100, 200, 60, 20)]
		[InlineData("aligncenter", "b", 120, 200, 60, 20)]
		[InlineData("alignright", "b", 140, 200, 60, 20)]
		[InlineData("aligntop", "b", 20, 100, 60, 20)]
		[InlineData("alignlinecenter", "b", 20, 110, 60, 20)]
		[InlineData("alignbottom", "b", 20, 120, 60, 20)]
		[InlineData("alignwidth", "b", 20, 200, 100, 20)]
		[InlineData("alignheight", "b", 20, 200, 60, 40)]
		[InlineData("alignsize", "b", 20, 200, 100, 40)]
		// By left: b 20, a 100, c 300; by top: a 100, b 200, c 320. The step is 10 without a grid.
		[InlineData("alignlinedis", "a", 160, 100, 100, 40)]
		[InlineData("biglinedis", "c", 320, 320, 80, 30)]
		[InlineData("smalllinedis", "c", 280, 320, 80, 30)]
		[InlineData("removelinedis", "c", 180, 320, 80, 30)]
		[InlineData("alignupdowndis", "b", 20, 210, 60, 20)]
		[InlineData("bigupdowndis", "c", 300, 340, 80, 30)]
		[InlineData("smallupdowndis", "c", 300, 300, 80, 30)]
		[InlineData("removeupdowndis", "c", 300, 160, 80, 30)]
		// -1: centred in the page's client area.
		[InlineData("boundscenter", "b", -1, 200, 60, 20)]
		[InlineData("boundslinecenter", "b", 20, -1, 60, 20)]
		public void AlignCommandActsOnTheSelection(string command, string id, int left, int top, int width, int height)
		{
			frmReportDesigner frm = Start(ThreeLabels);
			try
			{
				DesignDocument doc = frm.Control.Document;
				// Element a, at (100,100) and 100 by 40, becomes current, and b and c join the
				// selection. For example, aligncenter puts b's centre on a's centre x of 150, so
				// b's left becomes 120; alignright puts b's left at 200-60 = 140.
				doc.SetCurrentObject(doc.GetElementById("a"));
				doc.GetElementById("b").Selected = true;
				doc.GetElementById("c").Selected = true;
				Assert.True(frm.HandleCommand(command));
				// The spacing commands are checked on one element each. Removelinedis closes the
				// gaps, so c starts at b's right edge of 80 plus a's width of 100, which is 180.
				// Removeupdowndis stacks by top, so c sits at 100+40+20 = 160.
				DesignElement e = doc.GetElementById(id);
				if (left < 0)
					left = (doc.ClientWidth - width) / 2;
				if (top < 0)
					top = (doc.ClientHeight - height) / 2;
				Assert.Equal(new Rectangle(left, top, width, height), e.Bounds);
			}
			finally
			{
				frm.Dispose();
			}
		}

		// The page's grid is 10 by 10: positions and sizes are cut down to it, a size to one cell at least.
		[Theory]
		[InlineData("aligngrid", 20, 200, 57, 14)]
		[InlineData("aligngridsize", 23, 205, 50, 10)]
		public void GridCommandsAlignTheSelectionToThePageGrid(string command, int left, int top, int width, int height)
		{
			// Element b is moved off the grid to (23,205), 57 by 14. Aligngrid cuts the position
			// down to (20,200) and keeps the size; aligngridsize cuts the size down to 50 by 10
			// and keeps the position.
			frmReportDesigner frm = Start(ThreeLabels.Replace("<left>20</left><top>200</top><width>60</width><height>20</height>",
				"<left>23</left><top>205</top><width>57</width><height>14</height>"));
			try
			{
				DesignDocument doc = frm.Control.Document;
				doc.SetCurrentObject(doc.GetElementById("a"));
				doc.GetElementById("b").Selected = true;
				Assert.True(frm.HandleCommand(command));
				Assert.Equal(new Rectangle(left, top, width, height), doc.GetElementById("b").Bounds);
			}
			finally
			{
				frm.Dispose();
			}
		}

		[Fact]
		public void ZOrderCommandsReorderPageAndTreeAndKeepTheSelection()
		{
			frmReportDesigner frm = Start(ThreeLabels);
			try
			{
				DesignDocument doc = frm.Control.Document;
				DesignElement a = doc.GetElementById("a");
				doc.SetCurrentObject(a);
				// Bringfront moves a from first to last in Items, and the order of the page's tree
				// nodes follows. Sendtoback returns a to index 0, and the current object and the
				// tree selection stay on a through both.
				frm.HandleCommand("bringfront");
				Assert.Same(a, doc.Items[2]);
				Assert.Same(a, frm.Control.TreeView.Nodes[0].Nodes[2].Tag);
				Assert.Same(a, doc.CurrentObject);
				Assert.True(a.Selected);
				Assert.Same(a, frm.Control.TreeView.SelectedElement);
				frm.HandleCommand("sendtoback");
				Assert.Same(a, doc.Items[0]);
				Assert.Same(a, frm.Control.TreeView.Nodes[0].Nodes[0].Tag);
				Assert.Same(a, doc.CurrentObject);
				Assert.Same(a, frm.Control.TreeView.SelectedElement);
			}
			finally
			{
				frm.Dispose();
			}
		}

		// Job 4 -------------------------------------------------------------------------------

		[Fact]
		public void CutPasteAndDeleteThroughTheClipboardWithTheTreeFollowing()
		{
			frmReportDesigner frm = Start("<reportdocument version=\"1.0\"><ReportItems>"
				+ "<reporttext><id>t</id><left>200</left><top>150</top><width>100</width><height>40</height><text>Text</text></reporttext>"
				+ "</ReportItems></reportdocument>");
			try
			{
				DesignDocument doc = frm.Control.Document;
				doc.SetCurrentObject(doc.GetElementById("t"));
				// Cut empties both the page and the tree and leaves content that CanPaste accepts.
				// Paste then places the element at (0,0) with its size of 100 by 40, not back at
				// (200,150).
				frm.HandleCommand("cut");
				Assert.Equal(0, doc.Items.Count);
				Assert.Equal(0, frm.Control.TreeView.Nodes[0].Nodes.Count);
				Assert.True(doc.CanPaste());
				frm.HandleCommand("paste");
				Assert.Equal(1, doc.Items.Count);
				Assert.Equal(1, frm.Control.TreeView.Nodes[0].Nodes.Count);
				DesignElement pasted = doc.Items[0];
				Assert.Equal("Text", ((DesignReportText)pasted).Text);
				Assert.Equal(new Rectangle(0, 0, 100, 40), pasted.Bounds);
				// The pasted text is measured, so it draws its letters (inside the page's edge lines).
				using (Bitmap bmp = Picture(doc))
				{
					int dark = 0;
					// The scan skips a 2-pixel frame so that the page's edge lines are not
					// counted; more than 20 dark pixels inside means letters were drawn.
					for (int x = 2; x < bmp.Width - 2; x++)
						for (int y = 2; y < bmp.Height - 2; y++)
							if (Dark(bmp.GetPixel(x, y)))
								dark++;
					Assert.True(dark > 20, dark + " dark pixels");
				}
				// Copy leaves the original in place, so the paste adds a second item and tree
				// node. Deleting pasted then leaves only the copy in both.
				doc.SetCurrentObject(pasted);
				frm.HandleCommand("copy");
				frm.HandleCommand("paste");
				Assert.Equal(2, doc.Items.Count);
				Assert.Equal(2, frm.Control.TreeView.Nodes[0].Nodes.Count);
				doc.SetCurrentObject(pasted);
				frm.HandleCommand("delete");
				Assert.Equal(1, doc.Items.Count);
				Assert.DoesNotContain(pasted, doc.Items.Cast<DesignElement>());
				Assert.Equal(1, frm.Control.TreeView.Nodes[0].Nodes.Count);
			}
			finally
			{
				frm.Dispose();
			}
		}

		// Job 5 -------------------------------------------------------------------------------

		[Fact]
		public void ZoomButtonsStopAtTheLimitsAndTheViewIsRedrawn()
		{
			frmReportDesigner frm = Start(ThreeLabels);
			try
			{
				DesignDocument doc = frm.Control.Document;
				XToolbar bar = frm.myToolbar;
				int paints = 0;
				// The handler counts Paint events on the view; at least one after the zoom
				// commands shows the view was redrawn.
				doc.BindControl.Paint += delegate { paints++; };
				// "zoomout" enlarges the page, so its button says so.
				Assert.Equal("放大", bar.GetButton("zoomout").Text);
				// Five zoomout steps take XZoom above 4 and then disable the button. Clearzoom
				// returns to 1 and enables it again.
				for (int i = 1; i <= 5; i++)
				{
					Assert.True(bar.GetButton("zoomout").Enable);
					frm.HandleCommand("zoomout");
				}
				Assert.True(paints > 0);
				Assert.True(doc.ViewScale.XZoom > 4);
				Assert.False(bar.GetButton("zoomout").Enable);
				frm.HandleCommand("clearzoom");
				Assert.Equal(1f, doc.ViewScale.XZoom);
				Assert.True(bar.GetButton("zoomout").Enable);
				Assert.Equal("缩小", bar.GetButton("zoomin").Text);
				// Four zoomin steps from 1 take XZoom below 0.4 and disable zoomin, while zoomout
				// stays available.
				for (int i = 1; i <= 4; i++)
				{
					Assert.True(bar.GetButton("zoomin").Enable);
					frm.HandleCommand("zoomin");
				}
				Assert.True(doc.ViewScale.XZoom < 0.4);
				Assert.False(bar.GetButton("zoomin").Enable);
				Assert.True(bar.GetButton("zoomout").Enable);
			}
			finally
			{
				frm.Dispose();
			}
		}

		[Fact]
		public void PreviewButtonShowsAndHidesTheThumbnail()
		{
			frmReportDesigner frm = Start(ThreeLabels);
			try
			{
				DesignDocument doc = frm.Control.Document;
				// The thumbnail panel is a private field reached through Field. It starts visible,
				// with the preview button pushed.
				Control panel = (Control)Field(frm, "pnlScaleViewer");
				Assert.True(panel.Visible);
				// A new selection sets the toolbar buttons from their actions; the preview keeps its state.
				doc.SetCurrentObject(doc.GetElementById("b"));
				Assert.True(frm.myToolbar.GetPushed("preview"));
				Click(frm, "preview");
				Assert.False(panel.Visible);
				doc.SetCurrentObject(doc.GetElementById("a"));
				Assert.False(frm.myToolbar.GetPushed("preview"));
				Click(frm, "preview");
				Assert.True(panel.Visible);
				// After the panel is shown again, the scale viewer holds an image.
				Assert.NotNull(Field(Field(frm, "myScaleViewer"), "myImage"));
			}
			finally
			{
				frm.Dispose();
			}
		}
	}
}
