using System.Collections;

namespace PeltaRio
{
	/// <summary>
	/// The class for bar code 93
	/// </summary>
	public class BarCode93 : ModuleBarCodeBase
	{
		// The characters Code 93 encodes directly, in the order of their values 0 to 42.
		private const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

		// Bar and space widths in modules of the values 0 to 46; 43 to 46 are the shift
		// characters, which a check character can take.
		private static readonly string[] Patterns = new string[]{
			"131112","111213","111312","111411","121113","121212","121311","111114","131211","141111",
			"211113","211212","211311","221112","221211","231111","112113","112212","112311","122112",
			"132111","111123","111222","111321","121122","131121","212112","212211","211122","211221",
			"221121","222111","112122","112221","122121","123111","121131","311112","311211","321111",
			"112131","113121","211131","121221","312111","311121","122211"};

		private const string StartStop = "111141";

		/// <summary>
		/// Draws the start character, the text, the two check characters C and K and the stop
		/// character with its final bar, from Bounds.Left. Characters outside the table, including
		/// lower case letters, are skipped.
		/// </summary>
		public override bool Draw()
		{
			if (Text == null)
				return false;
			LeftCount = Bounds.Left;

			ArrayList values = new ArrayList();
			foreach (char c in Text)
			{
				int v = Chars.IndexOf(c);
				if (v >= 0)
					values.Add(v);
			}
			values.Add(CheckValue(values, 20));
			values.Add(CheckValue(values, 15));

			DrawPattern(StartStop);
			foreach (int v in values)
				DrawPattern(Patterns[v]);
			DrawPattern(StartStop);
			DrawPattern("1");
			return true;
		}

		/// <summary>
		/// Modulo 47 sum of the values weighted 1, 2, ... from the right, the weight going back to
		/// 1 after MaxWeight.
		/// </summary>
		private static int CheckValue(ArrayList values, int MaxWeight)
		{
			int sum = 0;
			for (int i = 0; i < values.Count; i++)
				sum += (int)values[i] * ((values.Count - 1 - i) % MaxWeight + 1);
			return sum % 47;
		}
	}
}
