/*
 * Models a bgsound element with a fixed tag name, exposing balance, src, loop and volume as string
 * properties that read and write the same-named attributes through the inherited GetAttribute and
 * SetAttribute.
 */
namespace EllaZo
{
	/// <summary>
	/// Summary description for HTMLBGSoundElement.
	/// </summary>
	public class HTMLBGSoundElement : HTMLElement
	{
		public override string TagName
		{
			get
			{ 
				return "bgsound";
			}
		}

		public string  Balance
		{
			get{ return GetAttribute("balance");}
			set{ SetAttribute("balance",value);}
		}

		public string  Src
		{
			get{ return GetAttribute("src");}
			set{ SetAttribute("src",value);}
		}

		public string Loop
		{
			get{ return GetAttribute("loop");}
			set{ SetAttribute("loop",value);}
		}

		public string Volume
		{
			get{ return GetAttribute("volume");}
			set{ SetAttribute("volume",value);}
		}
	}
}
