/*
 * Starts the designer as the entry point does, minus the message loop, then checks the document,
 * tree root, title, tabs and status bar, and matches toolbar buttons against the action list both
 * ways. The window is closed and disposed even when an assertion fails.
 */
using System.Reflection;
using System.Windows.Forms;
using JalroRia;
using PellaZo;
using PellaZo.Report;
using Xunit;

namespace ReportDesigner.Tests
{
	public class StartTests
	{
		// Program.Main without Application.Run: the splash, the window, AfterLoad.
		[Fact]
		public void DesignerStartsWithReportDocumentActionsAndToolbar()
		{
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			dlgFlash flash = new dlgFlash();
			flash.Show();
			frmReportDesigner frm = new frmReportDesigner();
			try
			{
				frm.Show();
				frm.AfterLoad();
				flash.Close();

				Assert.IsType<DesignReportDocument>(frm.Control.Document);
				Assert.Same(frm.Control.Document, frm.Control.TreeView.Nodes[0].Tag);
				Assert.Equal("新建文档 - 报表设计器", frm.Text);
				TabControl tabs = (TabControl)Find(frm, typeof(TabControl));
				Assert.Equal(new string[] { "设计面板", "输出代码", "脚本" },
					new string[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text });
				Assert.NotNull(Find(frm, typeof(StatusBar)));

				// Every create button makes an element, every other button has its action, and
				// every action has its button.
				DesignerActionCollection actions = (DesignerActionCollection)typeof(frmDesignerBase)
					.GetField("myActions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
				int creates = 0;
				foreach (XToolButton button in frm.myToolbar.AllButtons)
				{
					if (button.Command == null || button.Command.Length == 0)
						continue;
					if (button.Group == "create")
					{
						Assert.True(button.IsPushButton);
						// point and move are create-group push buttons that build no element, so
						// they skip CreateElement and the count.
						if (button.Command != "point" && button.Command != "move")
						{
							Assert.NotNull(ElementBuilder.CreateElement(button.Command));
							creates++;
						}
					}
					else
						Assert.True(actions.Contains(button.Command), button.Command);
				}
				// The resource file's create buttons other than point and move.
				Assert.Equal(14, creates);
				foreach (DesignerAction action in actions)
					Assert.NotNull(frm.myToolbar.GetButton(action.Name));
				Assert.True(frm.myToolbar.GetPushed("point"));
			}
			finally
			{
				frm.Close();
				frm.Dispose();
			}
		}

		private static Control Find(Control parent, System.Type type)
		{
			// Depth first: a child, then its whole subtree, is tested before the next sibling, so
			// a deep match under an earlier child wins; null when none matches.
			foreach (Control c in parent.Controls)
			{
				if (type.IsInstanceOfType(c))
					return c;
				Control found = Find(c, type);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
