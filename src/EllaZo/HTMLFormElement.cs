namespace EllaZo
{
	/// <summary>
	/// A form, the owner of the form controls.
	/// </summary>
	public class HTMLFormElement : HTMLContainer
	{
		public override string TagName
		{
			get
			{
				return "form";
			}
		}
	}
}
