namespace EllaZo
{
	/// <summary>
	/// Summary description for HTMLBElement.
	/// </summary>
	public class HTMLBElement : HTMLContainer
	{
		public override string TagName
		{
			get
			{ 
				return "b";
			}
		}

		/// <summary>
		/// 无效设计时不实现
		/// </summary>
		public bool  Disabled
		{
			// The attribute's presence alone counts, whatever its value. Setting true writes "1".
			get{ return HasAttribute( "disabled");}
			set
			{
				if( value)
					SetAttribute("disabled","1");
				else
					RemoveAttribute("disabled");
			}
		}
	}
}
