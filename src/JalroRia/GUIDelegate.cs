/*
 * Declares a callback that checks a string and returns a bool verdict.
 */
namespace JalroRia
{
	public delegate bool CheckStringHandler(string strValue);
}
