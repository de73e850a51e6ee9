/*
 * Copies the properties shared by every report element between an element and a property package,
 * one key per property. Load and Save walk the same keys in the same order, handing bounds and
 * border to the rectangle element and its border, and font and text colour only to elements that
 * implement IFontable; a key added to one method needs its twin in the other with the same name
 * and default.
 */
using System.Drawing;
using System.Windows.Forms;
using TalvaRia;
using ZenviVio;

namespace PellaZo.Report
{
	/// <summary>
	/// Loads and saves the properties every report element shares. Every value is read with the
	/// default it is saved with, so a value left out on save comes back the same.
	/// </summary>
	public sealed class ReportUtil
	{
		/// <summary>
		/// Private constructor, since the class holds only static methods.
		/// </summary>
		private ReportUtil()
		{
		}

		public static void LoadCommonProperties(IPropertyPackage Loader, DesignElement element)
		{
			element.ID = Loader.GetString("id");
			DesignRectangleElement rect = element as DesignRectangleElement;
			if (rect != null)
			{
				rect.ReadBounds(Loader);
				// An element without a border skips the border keys, on load as on save.
				if (rect.Border != null)
					rect.Border.LoadProperties(Loader);
			}
			IFontable fontable = element as IFontable;
			if (fontable != null)
			{
				fontable.Font = Loader.GetFont("font", Control.DefaultFont);
				fontable.TextColor = Loader.GetColor("textcolor", Color.Black);
			}
			element.Link = Loader.GetString("link");
			element.BookMark = Loader.GetString("bookmark");
			element.NewPage = Loader.GetBoolean("newpage", false);
			// GetEnum's result is cast back to PrintDockStyle, with None when the key is absent.
			element.PrintDockStyle = (PrintDockStyle)Loader.GetEnum("printdockstyle", PrintDockStyle.None);
			element.ArchoElement = Loader.GetBoolean("archoelement", false);
		}

		public static void SaveCommonProperties(IPropertyPackage Saver, DesignElement element)
		{
			Saver.SetString("id", element.ID);
			DesignRectangleElement rect = element as DesignRectangleElement;
			if (rect != null)
			{
				rect.WriteBounds(Saver);
				if (rect.Border != null)
					rect.Border.SaveProperties(Saver);
			}
			IFontable fontable = element as IFontable;
			if (fontable != null)
			{
				Saver.SetFont("font", fontable.Font, Control.DefaultFont);
				Saver.SetColor("textcolor", fontable.TextColor, Color.Black);
			}
			Saver.SetString("link", element.Link);
			Saver.SetString("bookmark", element.BookMark);
			Saver.SetBoolean("newpage", element.NewPage, false);
			Saver.SetEnum("printdockstyle", element.PrintDockStyle, PrintDockStyle.None);
			Saver.SetBoolean("archoelement", element.ArchoElement, false);
		}
	}
}
