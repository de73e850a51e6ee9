namespace TalvaRia
{
	/// <summary>
	/// Outside editor of a row, run by the row's "..." button.
	/// </summary>
	public abstract class PropertyEditor
	{
		/// <summary>
		/// The row being edited, set by the row that owns the editor.
		/// </summary>
		public PropertyListItem Item = null;

		/// <summary>
		/// Edits Item; true when the value changed.
		/// </summary>
		public abstract bool EditProperty();
	}
}
