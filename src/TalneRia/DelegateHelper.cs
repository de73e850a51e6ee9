/*
 * Turns a parameterless MethodInfo into a delegate of a fixed type chosen by its return type.
 * GetDelegateType maps the return type to one of the listed delegate types. CreateDelegate then
 * binds the method to that type, either statically or on a given object. Methods with parameters,
 * or with a return type that is not mapped, get null.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections;

namespace TalneRia
{
	public sealed class DelegateHelper
	{

		#region 只含有静态方法的类都应该实现为单实例类
		private DelegateHelper()
		{
		}

		#endregion 只含有静态方法的类都应该实现为单实例类


		public static Type GetDelegateType(Type ReturnType)
		{
			// A null type returns null instead of throwing.
			if(ReturnType==null) return(null);
			Type DelegateType=null;
			// Matching uses Equals on the exact type, so a subtype such as MemoryStream does not
			// map, and any return type not listed falls through to null.
			if(ReturnType.Equals(typeof(void))) DelegateType=typeof(VoidDelegate);
			else if(ReturnType.Equals(typeof(Int64))) DelegateType=typeof(Int64Delegate);
			else if(ReturnType.Equals(typeof(Int32))) DelegateType=typeof(Int32Delegate);
			else if(ReturnType.Equals(typeof(Int16))) DelegateType=typeof(Int16Delegate);
			else if(ReturnType.Equals(typeof(UInt64))) DelegateType=typeof(UInt64Delegate);
			else if(ReturnType.Equals(typeof(UInt32))) DelegateType=typeof(UInt32Delegate);
			else if(ReturnType.Equals(typeof(UInt16))) DelegateType=typeof(UInt16Delegate);
			else if(ReturnType.Equals(typeof(String))) DelegateType=typeof(StringDelegate);
			else if(ReturnType.Equals(typeof(double))) DelegateType=typeof(DoubleDelegate);
			else if(ReturnType.Equals(typeof(Single))) DelegateType=typeof(SingleDelegate);
			else if(ReturnType.Equals(typeof(Boolean))) DelegateType=typeof(BooleanDelegate);
			else if(ReturnType.Equals(typeof(decimal))) DelegateType=typeof(DecimalDelegate);
			else if(ReturnType.Equals(typeof(Byte[]))) DelegateType=typeof(BytesDelegate);
			else if(ReturnType.Equals(typeof(Byte))) DelegateType=typeof(ByteDelegate);
			else if(ReturnType.Equals(typeof(SByte))) DelegateType=typeof(SByteDelegate);
			else if(ReturnType.Equals(typeof(Char))) DelegateType=typeof(CharDelegate);
			else if(ReturnType.Equals(typeof(DateTime))) DelegateType=typeof(DateTimeDelegate);
			else if(ReturnType.Equals(typeof(Object))) DelegateType=typeof(ObjectDelegate);
			else if(ReturnType.Equals(typeof(Type))) DelegateType=typeof(TypeDelegate);
			else if(ReturnType.Equals(typeof(Stream))) DelegateType=typeof(StreamDelegate);
			else if(ReturnType.Equals(typeof(ArrayList))) DelegateType=typeof(ArrayListDelegate);
			else if(ReturnType.Equals(typeof(ICollection))) DelegateType=typeof(CollectionDelegate);
			else if(ReturnType.Equals(typeof(IDisposable))) DelegateType=typeof(DisposableDelegate);
			return(DelegateType);
		}

		/// <summary>
		/// 用MethodInfo和对象返回对应的委托对象
		/// </summary>
		/// <param name="method">方法</param>
		/// <param name="obj">对象实例</param>
		/// <returns>委托对象</returns>
		public static Delegate CreateDelegate(MethodInfo method, object obj)
		{
			if(method==null) return(null);
			// Returns null for a null method, for a method with parameters, or when
			// GetDelegateType does not map the return type.
			if(method.GetParameters().Length!=0) return(null);
			Delegate dlg=null;
			Type DelegateType=GetDelegateType(method.ReturnType);
			if(DelegateType==null) return(null);
			if(method.IsStatic)
			{
				// A static method is bound with no target, so obj is ignored.
				dlg=Delegate.CreateDelegate(DelegateType, method);
			}
			else
			{
				// Binding by name looks up a method called method.Name that matches the delegate
				// signature on obj's runtime type. So obj must be a non-null instance of a type
				// that has such a method, or Delegate.CreateDelegate throws.
				dlg=Delegate.CreateDelegate(DelegateType, obj, method.Name);
			}
			return(dlg);
		}

	}
}
