using System.Drawing;
using PellaZo.Report;
using ZenviVio;

namespace Bravirix.Media.Printings
{
	/// <summary>
	/// Draws the pages of a report: a page view whose pages show the report document, so
	/// GetPageBitmap gives the image of one printed page.
	/// </summary>
	public class ReportBuilder : PageScrollControl
	{
		protected DesignReportDocument myDocument = null;

		public ReportBuilder()
		{
		}

		/// <summary>
		/// The paged report to draw; its pages become the pages of this view.
		/// </summary>
		public DesignReportDocument ReportDocument
		{
			set
			{
				myDocument = value;
				this.Pages = value.Pages;
			}
		}

		/// <summary>
		/// Page numbers in the report's texts follow the page being drawn.
		/// </summary>
		protected override void SetPageIndex(int index)
		{
			myDocument.SetPageIndex(index);
		}

		protected override void OnDrawDocument(Graphics g, Rectangle ClipRectangle, PrintPage page)
		{
			DesignPaintEventArgs e = new DesignPaintEventArgs(g, ClipRectangle);
			e.ViewBounds = myDocument.AbsBounds;
			myDocument.RefreshView(e);
		}
	}
}
