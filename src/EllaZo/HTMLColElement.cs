/*
 * Models a col element with the fixed tag name "col"; its align, bgcolor, span, valign and width
 * properties are plain strings passed straight to the inherited GetAttribute and SetAttribute, so
 * nothing is parsed or checked here.
 */
using System;

namespace EllaZo
{
	/// <summary>
	/// Summary description for HTMLColElement.
	/// </summary>
	public class HTMLColElement : HTMLElement
	{
		public override string TagName
		{
			get
			{ 
				return "col";
			}
		}

		public string Align
		{
			get{ return GetAttribute("align");}
			set{ SetAttribute("align",value);}
		}

		public string BgColor
		{
			get{ return GetAttribute("bgcolor");}
			set{ SetAttribute("bgcolor",value);}
		}

		public string Span
		{
			get{ return GetAttribute("span");}
			set{ SetAttribute("span",value);}
		}

		public string VAlign
		{
			get{ return GetAttribute("valign");}
			set{ SetAttribute("valign",value);}
		}
		public string Width
		{
			get{ return GetAttribute("width");}
			set{ SetAttribute("width",value);}
		}

	}
}
