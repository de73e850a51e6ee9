using System.Collections;
using System.Text;

namespace PeltaRio
{
	/// <summary>
	/// The class for bar code 128, in one of its three character sets.
	/// </summary>
	public class BarCode128 : ModuleBarCodeBase
	{
		/// <summary>
		/// Character set: 0 = A (upper case and control characters), 1 = B (printable ASCII),
		/// 2 = C (digits in pairs).
		/// </summary>
		public int Subset = 0;

		// Bar and space widths in modules of the symbol values 0 to 105; 103 to 105 are the start
		// symbols of sets A, B and C, and 106 is the stop symbol with its final bar.
		private static readonly string[] Patterns = new string[]{
			"212222","222122","222221","121223","121322","131222","122213","122312","132212","221213",
			"221312","231212","112232","122132","122231","113222","123122","123221","223211","221132",
			"221231","213212","223112","312131","311222","321122","321221","312212","322112","322211",
			"212123","212321","232121","111323","131123","131321","112313","132113","132311","211313",
			"231113","231311","112133","112331","132131","113123","113321","133121","313121","211331",
			"231131","213113","213311","213131","311123","311321","331121","312113","312311","332111",
			"314111","221411","431111","111224","111422","121124","121421","141122","141221","112214",
			"112412","122114","122411","142112","142211","241211","221114","413111","241112","134111",
			"111242","121142","121241","114212","124112","124211","411212","421112","421211","212141",
			"214121","412121","111143","111341","131141","114113","114311","411113","411311","113141",
			"114131","311141","411131","211412","211214","211232","2331112"};

		/// <summary>
		/// Draws the start symbol of the set, the text, the modulo 103 check symbol and the stop
		/// symbol from Bounds.Left. Characters the set cannot hold are skipped. Set C encodes only
		/// the digits of the text; an odd last digit is written after a switch to set B.
		/// </summary>
		public override bool Draw()
		{
			if (Text == null)
				return false;
			LeftCount = Bounds.Left;

			ArrayList values = new ArrayList();
			values.Add(103 + Subset);
			if (Subset == 2)
			{
				StringBuilder digits = new StringBuilder();
				foreach (char c in Text)
					if (c >= '0' && c <= '9')
						digits.Append(c);
				int i = 0;
				for (; i + 1 < digits.Length; i += 2)
					values.Add((digits[i] - '0') * 10 + (digits[i + 1] - '0'));
				if (i < digits.Length)
				{
					values.Add(100);	// CODE B
					values.Add(digits[i] - 32);
				}
			}
			else
			{
				foreach (char c in Text)
				{
					if (c >= 32 && c <= (Subset == 0 ? 95 : 127))
						values.Add(c - 32);
					else if (Subset == 0 && c < 32)
						values.Add(c + 64);
				}
			}

			// The check symbol weights the start symbol by 1 and each following symbol by its position.
			int sum = (int)values[0];
			for (int i = 1; i < values.Count; i++)
				sum += (int)values[i] * i;
			values.Add(sum % 103);

			foreach (int v in values)
				DrawPattern(Patterns[v]);
			DrawPattern(Patterns[106]);
			return true;
		}
	}
}
