using TalneRia;

namespace DataSourceDom
{
	/// <summary>
	/// A code-to-text table for the "syscode:" format: Value is the code, Text its text;
	/// GetText gives null for an unknown code.
	/// </summary>
	public class CodeTextList : ValueTextCollection
	{
	}
}
