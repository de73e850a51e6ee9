/*
 * Internal contract for elements that expose a settable owning form.
 */
namespace EllaZo
{
	internal interface IHTMLFormElement
	{
		HTMLFormElement Form
		{
			get;
			set;
		}
	}

}
