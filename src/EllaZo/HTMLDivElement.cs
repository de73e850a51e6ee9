namespace EllaZo
{
	/// <summary>
	/// Summary description for HTMLDivElement.
	/// </summary>
	public class HTMLDivElement : HTMLContainer
	{
		public override string TagName
		{
			get
			{ 
				// Everything besides the tag name is inherited from HTMLContainer.
				return "div";
			}
		}
	}
}
