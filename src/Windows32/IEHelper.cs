using System.Diagnostics;

namespace Windows32
{
	/// <summary>
	/// Opens addresses in the desktop's web browser.
	/// </summary>
	public sealed class IEHelper
	{
		private IEHelper()
		{
		}

		/// <summary>
		/// Hands the address to the shell; nothing happens when no browser can be started.
		/// </summary>
		public static void Run(string url)
		{
			try
			{
				Process.Start(url);
			}
			catch (System.Exception)
			{
			}
		}
	}
}
