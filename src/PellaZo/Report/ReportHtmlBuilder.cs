using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using ZenviVio;

namespace PellaZo.Report
{
	/// <summary>
	/// Writes a report as an HTML fragment. Each element writes its own tags through WriteHTML;
	/// elements HTML cannot show (images, bar codes, pies) are rendered to images and shown with
	/// img tags. ToString() returns the HTML of the last Refresh.
	/// </summary>
	public class ReportHtmlBuilder
	{
		protected DesignReportDocument myDocument = null;
		protected XmlWriter myWriter = null;
		protected StringWriter myTextWriter = null;
		/// <summary>
		/// Open elements, so that void elements close as &lt;x /&gt; and all others in full.
		/// </summary>
		protected Stack myOpenElements = new Stack();
		/// <summary>
		/// Items of the style attribute being written, null outside Begin/EndWriteStyle.
		/// </summary>
		protected StringBuilder myStyle = null;
		/// <summary>
		/// Element images written by WriteImageElement, in the order of their img tags.
		/// </summary>
		protected ArrayList myImages = new ArrayList();

		public ReportHtmlBuilder()
		{
			ResetWriter();
		}

		/// <summary>
		/// The report to write. A report that has not been paged yet is laid out and paged here,
		/// so the page based builders can use its pages.
		/// </summary>
		public DesignReportDocument Document
		{
			get
			{
				return myDocument;
			}
			set
			{
				myDocument = value;
				if (myDocument != null && myDocument.Pages.Count == 0)
					myDocument.RefreshPages();
			}
		}

		public XmlWriter Writer
		{
			get
			{
				return myWriter;
			}
		}

		/// <summary>
		/// Starts a new, empty output.
		/// </summary>
		protected void ResetWriter()
		{
			myTextWriter = new StringWriter();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.OmitXmlDeclaration = true;
			myWriter = XmlWriter.Create(myTextWriter, settings);
			myOpenElements.Clear();
			myStyle = null;
		}

		/// <summary>
		/// File name of the image with the given index, relative to the HTML.
		/// </summary>
		protected string GetImageSrc(int index)
		{
			return "image" + index + ".png";
		}

		/// <summary>
		/// Writes the whole report.
		/// </summary>
		public virtual void Refresh()
		{
			ResetWriter();
			foreach (Bitmap image in myImages)
				image.Dispose();
			myImages.Clear();
			myDocument.WriteHTML(this);
		}

		/// <summary>
		/// A copy of the image with the given index; the caller disposes it.
		/// </summary>
		public virtual Bitmap GetReportBitmap(int index)
		{
			return new Bitmap((Bitmap)myImages[index]);
		}

		/// <summary>
		/// Saves the images into the directory under the names the img tags use and returns their
		/// full paths.
		/// </summary>
		public virtual string[] SaveReportImages(string strPath)
		{
			ArrayList files = new ArrayList();
			for (int i = 0; i < myImages.Count; i++)
			{
				string strFileName = Path.Combine(strPath, GetImageSrc(i));
				((Bitmap)myImages[i]).Save(strFileName, ImageFormat.Png);
				files.Add(strFileName);
			}
			return (string[])files.ToArray(typeof(string));
		}

		public override string ToString()
		{
			myWriter.Flush();
			return myTextWriter.ToString();
		}

		#region Elements

		public void WriteStartElement(string name)
		{
			myWriter.WriteStartElement(name);
			myOpenElements.Push(name);
		}

		public void WriteEndElement()
		{
			string name = (string)myOpenElements.Pop();
			// Browsers read <div /> or <td /> as an open tag, so only void elements close short.
			if (name == "img" || name == "col" || name == "br")
				myWriter.WriteEndElement();
			else
				myWriter.WriteFullEndElement();
		}

		public void WriteAttributeString(string name, string value)
		{
			myWriter.WriteAttributeString(name, value);
		}

		/// <summary>
		/// Writes the items of the report list; each element writes itself.
		/// </summary>
		public void WriteReportItems(DesignElementList items)
		{
			foreach (DesignElement element in items)
				if (element.Visible)
					element.WriteHTML(this);
		}

		/// <summary>
		/// Renders the element to an image, as it is drawn on the page, and writes an img tag
		/// that shows it.
		/// </summary>
		public void WriteImageElement(DesignElement element)
		{
			Rectangle bounds = element.AbsBounds;
			Bitmap image = new Bitmap(Math.Max(bounds.Width, 1), Math.Max(bounds.Height, 1));
			using (Graphics g = Graphics.FromImage(image))
			{
				g.Clear(Color.White);
				g.TranslateTransform(-bounds.Left, -bounds.Top);
				DesignPaintEventArgs e = new DesignPaintEventArgs(g, bounds);
				e.ViewBounds = bounds;
				element.RefreshView(e);
			}
			WriteStartElement("img");
			if (element.ID != null)
				WriteAttributeString("id", element.ID);
			WriteAttributeString("src", GetImageSrc(myImages.Count));
			WriteAttributeString("width", image.Width.ToString());
			WriteAttributeString("height", image.Height.ToString());
			WriteEndElement();
			myImages.Add(image);
		}

		/// <summary>
		/// Writes the text in a span of its font and colour; line breaks become br tags.
		/// </summary>
		public void WriteText(string text, Font font, Color color)
		{
			WriteStartElement("span");
			BeginWriteStyle();
			if (font != null)
			{
				WriteStyleItem("font-family:" + font.Name);
				WriteStyleItem("font-size:" + font.SizeInPoints.ToString(CultureInfo.InvariantCulture) + "pt");
				if (font.Bold)
					WriteStyleItem("font-weight:bold");
				if (font.Italic)
					WriteStyleItem("font-style:italic");
				if (font.Underline)
					WriteStyleItem("text-decoration:underline");
				else if (font.Strikeout)
					WriteStyleItem("text-decoration:line-through");
			}
			WriteStyleItem("color:" + ToHtmlColor(color));
			EndWriteStyle();
			if (text != null)
			{
				string[] lines = text.Replace("\r\n", "\n").Split('\n');
				for (int i = 0; i < lines.Length; i++)
				{
					if (i > 0)
					{
						WriteStartElement("br");
						WriteEndElement();
					}
					myWriter.WriteString(lines[i]);
				}
			}
			WriteEndElement();
		}

		#endregion

		#region Styles

		/// <summary>
		/// Starts collecting the items of a style attribute.
		/// </summary>
		public void BeginWriteStyle()
		{
			myStyle = new StringBuilder();
		}

		public void WriteStyleItem(string item)
		{
			if (myStyle.Length > 0)
				myStyle.Append(';');
			myStyle.Append(item);
		}

		/// <summary>
		/// Writes the collected items as the style attribute of the open element.
		/// </summary>
		public void EndWriteStyle()
		{
			if (myStyle.Length > 0)
				WriteAttributeString("style", myStyle.ToString());
			myStyle = null;
		}

		/// <summary>
		/// The element's inner margins.
		/// </summary>
		public void WritePaddingStyle(DesignElement element)
		{
			DesignRectangleElement rect = element as DesignRectangleElement;
			if (rect == null)
				return;
			if (rect.LeftMargin != 0 || rect.TopMargin != 0 || rect.RightMargin != 0 || rect.BottomMargin != 0)
				WriteStyleItem("padding:" + rect.TopMargin + "px " + rect.RightMargin + "px " + rect.BottomMargin + "px " + rect.LeftMargin + "px");
		}

		/// <summary>
		/// The element's background and the sides of its border.
		/// </summary>
		public void WriteBorderStyle(DesignElement element)
		{
			DesignRectangleElement rect = element as DesignRectangleElement;
			if (rect == null || rect.Border == null)
				return;
			ElementBorder border = rect.Border;
			if (border.BackColor.A != 0)
				WriteStyleItem("background-color:" + ToHtmlColor(border.BackColor));
			if (border.BorderColor.A == 0 || border.BorderWidth <= 0 || border.NoBorder)
				return;
			string line = border.BorderWidth + "px ";
			if (border.LineDashStyle == DashStyle.Solid)
				line += "solid ";
			else if (border.LineDashStyle == DashStyle.Dot)
				line += "dotted ";
			else
				line += "dashed ";
			line += ToHtmlColor(border.BorderColor);
			if (border.AllBorder)
				WriteStyleItem("border:" + line);
			else
			{
				if (border.LeftBorder)
					WriteStyleItem("border-left:" + line);
				if (border.TopBorder)
					WriteStyleItem("border-top:" + line);
				if (border.RightBorder)
					WriteStyleItem("border-right:" + line);
				if (border.BottomBorder)
					WriteStyleItem("border-bottom:" + line);
			}
		}

		/// <summary>
		/// The element's width, and its height when fixedHeight; otherwise the height follows
		/// the content.
		/// </summary>
		public void WriteSizeStyle(DesignElement element, bool fixedHeight)
		{
			// A span ignores width and height unless it is laid out as a block.
			WriteStyleItem("display:inline-block");
			WriteStyleItem("width:" + element.Width + "px");
			if (fixedHeight)
				WriteStyleItem("height:" + element.Height + "px");
		}

		public void WriteAlignStyle(StringAlignment align)
		{
			if (align == StringAlignment.Center)
				WriteStyleItem("text-align:center");
			else if (align == StringAlignment.Far)
				WriteStyleItem("text-align:right");
			else
				WriteStyleItem("text-align:left");
		}

		public void WriteAlignStyle(TalneRia.ContentAlignment align)
		{
			if (align == TalneRia.ContentAlignment.Center)
				WriteStyleItem("text-align:center");
			else if (align == TalneRia.ContentAlignment.Right)
				WriteStyleItem("text-align:right");
			else if (align == TalneRia.ContentAlignment.Justify)
				WriteStyleItem("text-align:justify");
			else
				WriteStyleItem("text-align:left");
		}

		public void WriteVAlignStyle(StringAlignment align)
		{
			if (align == StringAlignment.Center)
				WriteStyleItem("vertical-align:middle");
			else if (align == StringAlignment.Far)
				WriteStyleItem("vertical-align:bottom");
			else
				WriteStyleItem("vertical-align:top");
		}

		/// <summary>
		/// Vertical alignment given as a line alignment: Left is top, Center middle, Right bottom.
		/// </summary>
		public void WriteVAlignStyle(TalneRia.ContentAlignment align)
		{
			if (align == TalneRia.ContentAlignment.Center)
				WriteStyleItem("vertical-align:middle");
			else if (align == TalneRia.ContentAlignment.Right)
				WriteStyleItem("vertical-align:bottom");
			else
				WriteStyleItem("vertical-align:top");
		}

		/// <summary>
		/// The colour as #RRGGBB.
		/// </summary>
		protected static string ToHtmlColor(Color color)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}

		#endregion
	}
}
