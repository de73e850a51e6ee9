namespace PellaZo
{
	/// <summary>
	/// Kind of document change passed as an int to DesignDocument.OnChange.
	/// </summary>
	public enum ChangeMode
	{
		Add = 0,
		Edit = 1,
		Delete = 2
	}
}
