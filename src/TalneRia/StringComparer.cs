#region 类File描述
//命名空间:TalneRia
//类:StringComparer
//说明:提供了对象的关系比较操作
#endregion
namespace TalneRia
{
	#region 引用命名空间
	using System;
	using System.Collections;
	#endregion
	/// <summary>
	/// 对象比较
	/// </summary>
	public class StringComparer : IComparer
	{
		#region 字段
		/// <summary>
		/// 是否忽略大小写
		/// </summary>
		protected bool bolIgnoreCase=false;
		/// <summary>
		/// 是否升序比较,false时为降序
		/// </summary>
		protected bool bolAscSort=true;
		#endregion
		#region 构造方法
		/// <summary>
		/// Defaults to case-sensitive, ascending order.
		/// </summary>
		public StringComparer(){}
		/// <param name="vIgnoreCase">是否忽略大小写</param>
		public StringComparer(bool vIgnoreCase)
		{
			bolIgnoreCase=vIgnoreCase;
		}
		/// <param name="vIgnoreCase">是否忽略大小写</param>
		/// <param name="vAscSort">是否升序</param>
		public StringComparer(bool vIgnoreCase,bool vAscSort)
		{
			bolIgnoreCase=vIgnoreCase;
			bolAscSort=vAscSort;
		}
		#endregion
		#region 属性
		/// <summary>
		/// 是否忽略大小写
		/// </summary>
		public bool IgnoreCase
		{
			get{return bolIgnoreCase;}
			set{bolIgnoreCase=value;}
		}
		/// <summary>
		/// 是否升序比较,false时为降序
		/// </summary>
		public bool AscSort
		{
			get{return bolAscSort;}
			set{bolAscSort=value;}
		}
		#endregion
		#region 公共方法
		/// <summary>
		/// 对象比较
		/// </summary>
		/// <param name="obj1">第一个对象</param>
		/// <param name="obj2">第二个对象</param>
		/// <returns>比较结果</returns>
		public int Compare(object obj1, object obj2)
		{
			int result=0;//返回结果
			// Two nulls compare equal, and a null sorts below any non-null item, so ascending
			// order puts nulls first.
			if(obj1==null)
				if(obj2==null)
					result = 0;
				else
					result = -1;
			else
				if(obj2==null)
					result = 1;
				else
				{
					string str1=obj1.ToString();//第一个对象
					string str2=obj2.ToString();//第二个对象
					// Compares the ToString text using the current culture's rules.
					result=string.Compare(str1,str2,bolIgnoreCase);
				}
							
			// Negating the result reverses the whole order, so in descending order the null items
			// come last.
			if(bolAscSort)
				return result;//升序
			else
				return -result;//降序
		}
		#endregion
	}
}
