using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Xml;

namespace TalneRia
{
	/// <summary>
	/// The link areas of an image, written as an HTML &lt;map&gt; of &lt;area&gt; elements.
	/// </summary>
	public class HTMLImageMap
	{
		private class AreaItem
		{
			public string Shape = null;
			public string Coords = null;
			public string Href = null;
			public string Title = null;
		}

		private ArrayList myItems = new ArrayList();
		private string strName = "map";

		/// <summary>
		/// The name of the map, which the image refers to with usemap="#name".
		/// </summary>
		public string Name
		{
			get{ return strName; }
			set{ strName = value; }
		}

		public void AddRect(Rectangle rect, string href, string title)
		{
			AddArea("rect", rect.Left + "," + rect.Top + "," + rect.Right + "," + rect.Bottom, href, title);
		}

		/// <summary>
		/// Adds a pie slice as a polygon: the centre, then points on the arc at most 10 degrees
		/// apart. Angles are in degrees, clockwise from the positive X axis as in
		/// Graphics.DrawPie; an end below the start goes round through 360.
		/// </summary>
		public void AddPie(int cx, int cy, int r, float StartAngle, float EndAngle, string href, string title)
		{
			if (EndAngle < StartAngle)
				EndAngle += 360;
			int steps = Math.Max(1, (int)Math.Ceiling((EndAngle - StartAngle) / 10));
			StringBuilder coords = new StringBuilder();
			coords.Append(cx + "," + cy);
			for (int i = 0; i <= steps; i++)
			{
				double a = (StartAngle + (EndAngle - StartAngle) * i / steps) * Math.PI / 180;
				coords.Append("," + (int)Math.Round(cx + r * Math.Cos(a)) + "," + (int)Math.Round(cy + r * Math.Sin(a)));
			}
			AddArea("poly", coords.ToString(), href, title);
		}

		private void AddArea(string shape, string coords, string href, string title)
		{
			AreaItem item = new AreaItem();
			item.Shape = shape;
			item.Coords = coords;
			item.Href = href;
			item.Title = title;
			myItems.Add(item);
		}

		/// <summary>
		/// Writes &lt;map name="Name"&gt; with one &lt;area&gt; per added area, in order.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("map");
			writer.WriteAttributeString("name", strName);
			foreach (AreaItem item in myItems)
			{
				writer.WriteStartElement("area");
				writer.WriteAttributeString("shape", item.Shape);
				writer.WriteAttributeString("coords", item.Coords);
				writer.WriteAttributeString("href", item.Href);
				if (item.Title != null && item.Title.Length > 0)
					writer.WriteAttributeString("title", item.Title);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
