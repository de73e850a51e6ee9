using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using JalroRia;
using Xunit;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// The toolbar as the designer builds it: XML of bars with buttons, push buttons of a group
	/// and separators, bound to a panel of a shown form, clicked through its mouse handlers.
	/// </summary>
	public class ToolbarTests
	{
		const string Xml =
			"<toolbars><toolbar>" +
			"<button command='new' text='New'/>" +
			"<spliter/>" +
			"<pushbutton command='point' group='create' pushed='1' imageindex='0' text='Point'/>" +
			"<pushbutton command='label' group='create' imageindex='0' text='Label'/>" +
			"</toolbar><toolbar>" +
			"<pushbutton command='panel' group='create' text='Panel'/>" +
			"<pushbutton command='preview' pushed='1' showtext='0' text='Preview'/>" +
			"</toolbar></toolbars>";

		static void Click(XToolbar bar, Control pnl, string command)
		{
			Rectangle r = bar.GetButton(command).Bounds;
			r.Offset(bar.ViewBounds.Location);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r.Left + r.Width / 2, r.Top + r.Height / 2, 0);
			bar._MouseDown(pnl, e);
			bar._MouseUp(pnl, e);
		}

		[Fact]
		public void ToolbarFromXmlClicksAndGroupsPushButtons()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Xml);
			using (Form frm = new Form())
			{
				Panel pnl = new Panel();
				pnl.Dock = DockStyle.Top;
				pnl.Height = 60;
				frm.Controls.Add(pnl);
				frm.Show();
				XToolbar bar = new XToolbar();
				bar.BindControl = pnl;
				bar.ImageList = new XImageList();
				bar.ImageList.Add("point", new Bitmap(16, 16));
				bar.AutoResize = true;
				bar.FromXML(doc.DocumentElement);
				bar.RefreshSize();
				ArrayList clicks = new ArrayList();
				bar.OnButtonClick = delegate(XToolbar t, XToolButton b) { clicks.Add(b.Command); };
				pnl.Refresh();

				Assert.Equal(2, bar.Bars.Count);
				Assert.Equal(56, bar.ViewBounds.Height);
				Assert.True(bar.GetButton("new").IsButton);
				Assert.True(bar[0][1].IsSpliter);
				Assert.Equal(4, bar[0][1].Width);
				Assert.True(bar.GetPushed("point"));
				Assert.False(bar.GetButton("preview").ShowText);

				Click(bar, pnl, "new");
				Click(bar, pnl, "label");
				Assert.Equal(new object[] { "new", "label" }, clicks.ToArray());
				Assert.False(bar.GetPushed("new"));
				Assert.True(bar.GetPushed("label"));
				Assert.False(bar.GetPushed("point"));

				// The group reaches the push buttons of the other bar; a button of no group stays.
				Click(bar, pnl, "panel");
				Assert.True(bar.GetPushed("panel"));
				Assert.False(bar.GetPushed("label"));
				Assert.True(bar.GetPushed("preview"));

				// A separator is no button: a click on it reaches nobody.
				Rectangle s = bar[0][1].Bounds;
				s.Offset(bar.ViewBounds.Location);
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, s.Left + 2, s.Top + 5, 0);
				bar._MouseDown(pnl, e);
				bar._MouseUp(pnl, e);
				Assert.Equal(3, clicks.Count);
			}
		}

		// The designer loads its tool icons from 24-bit bitmaps, white standing for transparent.
		[Fact]
		public void ImageListClearsTransparentColour()
		{
			MemoryStream ms = new MemoryStream();
			using (Bitmap bmp = new Bitmap(16, 16, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.White);
				bmp.SetPixel(8, 8, Color.Black);
				bmp.Save(ms, ImageFormat.Bmp);
			}
			ms.Position = 0;
			XImageList list = new XImageList();
			list.TransparentColor = Color.White;
			Bitmap icon = (Bitmap)list[list.Add("icon", ms)];
			Assert.Equal(0, icon.GetPixel(0, 0).A);
			Assert.Equal(Color.Black.ToArgb(), icon.GetPixel(8, 8).ToArgb());
		}
	}
}
