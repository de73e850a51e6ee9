namespace DataSourceDom
{
	/// <summary>
	/// 当进行调试时调用的方法
	/// </summary>
	public delegate void DebugEventHandler(DataSourceElement Sender,string DebugString);
}
