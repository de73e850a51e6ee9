namespace EllaZo
{
	/// <summary>
	/// Base of the elements that hold content.
	/// </summary>
	public abstract class HTMLContainer : HTMLElement
	{
	}
}
