using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using JalroRia;
using PellaZo;
using PellaZoVBA;
using Xunit;
using ZenviVio;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// The VBA tab, the run-script menu, vbs: commands and window_load, through the designer window.
	/// </summary>
	public class ScriptTests
	{
		/// <summary>
		/// Starts the designer as Program.Main does, minus the splash and Application.Run.
		/// </summary>
		internal static frmReportDesigner Start()
		{
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			frmReportDesigner frm = new frmReportDesigner();
			frm.Show();
			frm.AfterLoad();
			return frm;
		}

		internal static object Field(frmDesignerBase frm, string name)
		{
			return typeof(frmDesignerBase).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(frm);
		}

		internal static object Call(frmDesignerBase frm, string name, params object[] args)
		{
			return typeof(frmDesignerBase).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, args);
		}

		/// <summary>
		/// What the VBA tab's Compile button runs, minus its message box.
		/// </summary>
		static void Compile(frmDesignerBase frm, string script)
		{
			((Control)Field(frm, "txtScript")).Text = script;
			Call(frm, "CompiliteScript", false);
		}

		static DesignerVBAEngine Engine(frmDesignerBase frm)
		{
			return frm.Control.Document.VBAElement.Engine;
		}

		/// <summary>
		/// Starts the designer with this text in the script file the start reads.
		/// </summary>
		static frmReportDesigner StartWithScript(string script)
		{
			string file = Path.Combine(Application.StartupPath, "ReportDesigner.vbs");
			File.WriteAllText(file, script);
			try
			{
				return Start();
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void RunMenuListsTheMethodsAndRunsTheChosenOne()
		{
			using (frmReportDesigner frm = Start())
			{
				Compile(frm, "Sub First()\r\nwindow.Status = \"first\"\r\nEnd Sub\r\nSub Second()\r\nwindow.Status = \"second \" & document.Items.Count\r\nEnd Sub\r\n");
				Assert.True((bool)Call(frm, "InitScriptMenu"));
				ContextMenu menu = (ContextMenu)Field(frm, "myRunScriptMenu");
				Assert.Equal(2, menu.MenuItems.Count);
				Assert.Equal("First", menu.MenuItems[0].Text);
				menu.MenuItems[1].PerformClick();
				Assert.Equal("second 0", frm.Status);
			}
		}

		[Fact]
		public void StartRunsWindowLoad()
		{
			using (frmReportDesigner frm = StartWithScript("Sub window_load()\r\nwindow.Status = \"loaded\"\r\nEnd Sub\r\n"))
				Assert.Equal("loaded", frm.Status);
		}

		[Fact]
		public void StartKeepsTheCompileErrorOfABrokenScript()
		{
			using (frmReportDesigner frm = StartWithScript("Sub window_load()\r\nx = nosuch\r\nEnd Sub\r\n"))
			{
				Assert.False(Engine(frm).IsCompiled);
				// The line is the script file's own line.
				Assert.Contains("DesignerScript(2): BC30451", Engine(frm).CompileMessage);
			}
		}

		[Fact]
		public void VbsToolbarCommandReachesItsMethod()
		{
			using (frmReportDesigner frm = Start())
			{
				// The toolbar's vbs: command runs Outer, which sends vbs:Inner through the window.
				Compile(frm, "Sub Outer()\r\nwindow.HandleCommand(\"vbs:Inner\")\r\nEnd Sub\r\nSub Inner()\r\nwindow.Status = \"inner\"\r\nEnd Sub\r\n");
				XToolButton button = new XToolButton();
				button.Command = "vbs:Outer";
				Call(frm, "CommandButtonClick", frm.myToolbar, button);
				Assert.Equal("inner", frm.Status);
			}
		}

		[Fact]
		public void MethodNameIgnoresCaseAndTakesSenderAndArgs()
		{
			using (frmReportDesigner frm = Start())
			{
				Compile(frm, "Sub Greet(sender, args)\r\nwindow.Status = sender & args(0)\r\nEnd Sub\r\n");
				frm.Control.Document.ExecuteScriptMethod("greet", "a", new object[]{ "b" });
				Assert.Equal("ab", frm.Status);
			}
		}

		/// <summary>
		/// Near-black pixels the design view draws over an element (zoom 1, not scrolled).
		/// </summary>
		static int Ink(DesignDocument doc, DesignElement e)
		{
			Control view = doc.BindControl;
			using (Bitmap bmp = new Bitmap(view.Width, view.Height))
			{
				view.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
				Rectangle r = e.AbsBounds;
				r.Offset(doc.ClientLeft, doc.ClientTop);
				int ink = 0;
				for (int x = r.Left; x < r.Right; x++)
					for (int y = r.Top; y < r.Bottom; y++)
						if (bmp.GetPixel(x, y).GetBrightness() < 0.4)
							ink++;
				return ink;
			}
		}

		// A text set by a script is drawn at once, for a label and for a text element.
		[Fact]
		public void TextSetByAScriptIsRepainted()
		{
			using (frmReportDesigner frm = DesignerEditTests.Start("<reportdocument version=\"1.0\"><ReportItems>"
				+ "<reportlabel><id>l</id><left>20</left><top>20</top><width>100</width><height>20</height><text>L</text></reportlabel>"
				+ "<reporttext><id>t</id><left>20</left><top>80</top><width>100</width><height>40</height><text>T</text></reporttext>"
				+ "</ReportItems></reportdocument>"))
			{
				DesignDocument doc = frm.Control.Document;
				doc.UpdateView();
				int paints = 0;
				doc.BindControl.Paint += delegate { paints++; };
				Compile(frm, "Sub SetText(id, args)\r\ndocument.GetElementById(id).Text = \"ScriptLabel\"\r\nEnd Sub\r\n");
				foreach (string id in new string[] { "l", "t" })
				{
					DesignElement e = doc.GetElementById(id);
					int before = Ink(doc, e);
					paints = 0;
					doc.ExecuteScriptMethod("SetText", id, null);
					Assert.True(paints > 0, id);
					// Ten letters more than the one before.
					Assert.True(Ink(doc, e) > before + 50, id + ": " + before + " -> " + Ink(doc, e));
				}
			}
		}

		[Fact]
		public void FailedCompileDropsTheScriptCompiledBefore()
		{
			using (frmReportDesigner frm = Start())
			{
				Compile(frm, "Sub Old()\r\nwindow.Status = \"old\"\r\nEnd Sub\r\n");
				Assert.True(Engine(frm).IsCompiled);
				Compile(frm, "Sub Old(\r\n");
				Assert.False(Engine(frm).IsCompiled);
				Assert.NotNull(Engine(frm).CompileMessage);
				frm.Status = "";
				frm.Control.Document.ExecuteScriptMethod("Old", null, null);
				Assert.Equal("", frm.Status);
			}
		}
	}
}
