namespace PellaZo.Report
{
	/// <summary>
	/// How a container's width or height follows its content.
	/// </summary>
	public enum ContainerSizeMode
	{
		/// <summary>
		/// The size stays as set.
		/// </summary>
		None,
		/// <summary>
		/// The size follows the content, growing and shrinking.
		/// </summary>
		AutoSize,
		/// <summary>
		/// The size grows to hold the content but never shrinks.
		/// </summary>
		AutoExtern
	}
}
