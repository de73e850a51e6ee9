using System.Xml;
using JalroRia;
using PellaZo.Report;
using TalneRia;
using ZenviVio;

namespace Bravirix.Media.Printings
{
	/// <summary>
	/// The image of one report page with an image map of the links on that page.
	/// </summary>
	public class ReportImageMap
	{
		protected DesignReportDocument myDocument = null;
		protected int intPageIndex = 0;
		protected string strStyle = null;
		protected string strImageSrc = null;
		protected HTMLImageMap myMap = null;

		public ReportImageMap()
		{
		}

		public DesignReportDocument Document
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

		public int PageIndex
		{
			get
			{
				return intPageIndex;
			}
			set
			{
				intPageIndex = value;
			}
		}

		/// <summary>
		/// Style attribute of the img tag.
		/// </summary>
		public string Style
		{
			get
			{
				return strStyle;
			}
			set
			{
				strStyle = value;
			}
		}

		/// <summary>
		/// Source of the page image.
		/// </summary>
		public string ImageSrc
		{
			get
			{
				return strImageSrc;
			}
			set
			{
				strImageSrc = value;
			}
		}

		/// <summary>
		/// Name of the map the img tag uses.
		/// </summary>
		protected string MapName
		{
			get
			{
				return "reportpage" + intPageIndex;
			}
		}

		/// <summary>
		/// Collects the links of the page: every element registers the part of it that each
		/// band of the page shows, in page image coordinates.
		/// </summary>
		public void Refresh()
		{
			myMap = new HTMLImageMap();
			myMap.Name = MapName;
			myDocument.SetPageIndex(intPageIndex);
			RectangleTransform transform = new RectangleTransform();
			myDocument.Pages[intPageIndex].FillTransform(transform, true);
			DesignElementList elements = myDocument.AllElements;
			foreach (RectangleTransformItem item in transform)
				foreach (DesignElement element in elements)
					if (element.Visible)
						element.RegisteLink(myMap, item);
		}

		/// <summary>
		/// Writes the img tag of the page image and its map.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("img");
			writer.WriteAttributeString("src", strImageSrc);
			writer.WriteAttributeString("width", myDocument.Pages.PaperWidth.ToString());
			writer.WriteAttributeString("height", myDocument.Pages.PaperHeight.ToString());
			writer.WriteAttributeString("border", "0");
			writer.WriteAttributeString("usemap", "#" + MapName);
			if (strStyle != null && strStyle.Length > 0)
				writer.WriteAttributeString("style", strStyle);
			writer.WriteEndElement();
			myMap.Write(writer);
		}
	}
}
