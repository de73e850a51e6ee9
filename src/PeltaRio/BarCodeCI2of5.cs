using System.Text;

namespace PeltaRio
{
	/// <summary>
	/// The class for bar code interleaved 2 of 5
	/// </summary>
	public class BarCodeCI2of5 : BarCodeBase
	{
		// Narrow and wide elements of the digits 0 to 9.
		private static readonly string[] Digits = new string[]{
			"nnwwn","wnnnw","nwnnw","wwnnn","nnwnw","wnwnn","nwwnn","nnnww","wnnwn","nwnwn"};

		/// <summary>
		/// Draws the start pattern, the digits of the text in pairs and the stop pattern from
		/// Bounds.Left. Other characters are skipped, and an odd number of digits gets a leading
		/// zero.
		/// </summary>
		public override bool Draw()
		{
			if (Text == null)
				return false;
			LeftCount = Bounds.Left;

			StringBuilder digits = new StringBuilder();
			foreach (char c in Text)
				if (c >= '0' && c <= '9')
					digits.Append(c);
			if (digits.Length % 2 == 1)
				digits.Insert(0, '0');

			DrawPattern("nnnn");
			for (int i = 0; i < digits.Length; i += 2)
			{
				// The first digit of a pair is drawn in the bars, the second in the spaces.
				string bars = Digits[digits[i] - '0'];
				string spaces = Digits[digits[i + 1] - '0'];
				StringBuilder pair = new StringBuilder();
				for (int j = 0; j < 5; j++)
					pair.Append(bars[j]).Append(spaces[j]);
				DrawPattern(pair.ToString());
			}
			DrawPattern("wnn");
			return true;
		}
	}
}
