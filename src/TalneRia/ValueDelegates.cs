using System;
using System.Collections;

namespace TalneRia
{
	/// <summary>
	/// More parameterless factory delegates, one per return type, for the return types
	/// DelegateHelper.GetDelegateType maps beside those in Delegate.cs.
	/// </summary>
	public delegate bool BooleanDelegate();
	public delegate byte[] BytesDelegate();
	public delegate byte ByteDelegate();
	public delegate char CharDelegate();
	public delegate ArrayList ArrayListDelegate();
}
