namespace DBStruct
{
	/// <summary>
	/// Values of DesignDBDocument.LabelEditMode: what a label edit changes.
	/// </summary>
	public static class LabelEditMode
	{
		/// <summary>
		/// The label edits the object's name.
		/// </summary>
		public const int ObjectName = 0;
		/// <summary>
		/// The label edits the object's description.
		/// </summary>
		public const int ObjectDesc = 1;
	}
}
