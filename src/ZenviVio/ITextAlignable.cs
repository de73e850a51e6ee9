/*
 * Settable text alignment using TalneRia's Left, Center, Right or Justify values.
 */
using TalneRia;

namespace ZenviVio
{
	public interface ITextAlignable
	{
		TalneRia.ContentAlignment TextAlign
		{
			get;
			set;
		}
	}

}
