namespace PeltaRio
{
	/// <summary>
	/// The class for bar code Codabar
	/// </summary>
	public class BarCodeRational : BarCodeBase
	{
		/// <summary>
		/// Draws the text between a start and a stop letter from Bounds.Left. Text that already
		/// begins and ends with one of A, B, C or D is drawn as it is; other text is framed by A.
		/// Characters outside the table are skipped.
		/// </summary>
		public override bool Draw()
		{
			if (Text == null)
				return false;
			LeftCount = Bounds.Left;

			string vText = Text;
			if (vText.Length < 2 || "ABCD".IndexOf(vText[0]) < 0 || "ABCD".IndexOf(vText[vText.Length - 1]) < 0)
				vText = "A" + vText + "A";
			for (int i = 0; i < vText.Length; i++)
				DrawPattern(RetrievePattern(vText[i]));
			return true;
		}

		/// <summary>
		/// Maps one character to seven narrow ('n') or wide ('w') elements and a narrow gap. Any
		/// character not listed gives null.
		/// </summary>
		protected override string RetrievePattern(char c)
		{
			switch (c)
			{
				case '0': return "nnnnnwwn";
				case '1': return "nnnnwwnn";
				case '2': return "nnnwnnwn";
				case '3': return "wwnnnnnn";
				case '4': return "nnwnnwnn";
				case '5': return "wnnnnwnn";
				case '6': return "nwnnnnwn";
				case '7': return "nwnnwnnn";
				case '8': return "nwwnnnnn";
				case '9': return "wnnwnnnn";
				case '-': return "nnnwwnnn";
				case '$': return "nnwwnnnn";
				case ':': return "wnnnwnwn";
				case '/': return "wnwnnnwn";
				case '.': return "wnwnwnnn";
				case '+': return "nnwnwnwn";
				case 'A': return "nnwwnwnn";
				case 'B': return "nwnwnnwn";
				case 'C': return "nnnwnwwn";
				case 'D': return "nnnwwwnn";
			}
			return null;
		}
	}
}
