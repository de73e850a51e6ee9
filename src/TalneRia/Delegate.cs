/*
 * Declares parameterless delegates that each return one value of a fixed type, ranging from
 * integer and floating types to strings, streams, types, collections and disposables; VoidDelegate
 * returns nothing.
 */
using System;
using System.IO;
using System.Collections;

namespace TalneRia
{
	/// <summary>
	/// Returns a non-generic ICollection, so element types are not checked.
	/// </summary>
	public delegate ICollection CollectionDelegate();
	public delegate DateTime DateTimeDelegate();
	public delegate decimal DecimalDelegate();
	public delegate double DoubleDelegate();
	public delegate float SingleDelegate();
	public delegate long Int64Delegate();
	public delegate int Int32Delegate();
	public delegate short Int16Delegate();
	public delegate sbyte SByteDelegate();
	public delegate ulong UInt64Delegate();
	public delegate uint UInt32Delegate();
	public delegate ushort UInt16Delegate();
	public delegate object ObjectDelegate();
	public delegate void VoidDelegate();
	public delegate Stream StreamDelegate();
	public delegate string StringDelegate();
	public delegate Type TypeDelegate();
	public delegate IDisposable DisposableDelegate();
}
