using System;

namespace EllaZo
{
	/// <summary>
	/// Summary description for HTMLBRElement.
	/// </summary>
	public class HTMLBRElement : HTMLElement
	{
		public override string TagName
		{
			get
			{ 
				return "br";
			}
		}

		public override string InnerText
		{ 
			get
			{ 
				// Always one line break, whatever the element's attributes.
				return Environment.NewLine;
			}
		}
	}
}
