using System.Drawing;

namespace PeltaRio
{
	/// <summary>
	/// Base of the bar codes whose patterns give element widths in modules (Code 93, Code 128).
	/// </summary>
	public abstract class ModuleBarCodeBase : BarCodeBase
	{
		/// <summary>
		/// Each pattern digit is the width of one element in modules (1 to 4), bars and spaces
		/// alternating from a bar.
		/// </summary>
		protected override void DrawPattern(string vText)
		{
			for (int i = 0; i < vText.Length; i++)
			{
				int width = (vText[i] - '0') * NarrowBarWidth;
				if (!CalcuteSize)
					Graph.FillRectangle((i % 2 == 0) ? Brushes.Black : Brushes.White, LeftCount, Bounds.Top, width, Bounds.Height);
				LeftCount += width;
			}
		}
	}
}
