/*
 * Keeps a list of named integer counters, each with a current value, a default step and the
 * TickCount of its creation or last SetCounter. Name lookups ignore case and create a missing
 * counter with value 0 and step 1. So every by-name method, GetValue and IndexOf included, can add
 * a counter as a side effect. The index overloads address the same list in creation order and
 * throw for an index outside it.
 */
using System;
using System.Collections;


namespace TalneRia
{
	/// <summary>
	/// 计数器
	/// </summary>
	public class Int32Counter
	{
		public Int32Counter()
		{
		}

		// 把数组等的计数变量一概用类包起来。这样比较容易保持一致性。
		private ArrayList myItems = new ArrayList();

		//维护：计数器的名称，当前值，反复时的步长（默认值是1）
		private class CounterItem
		{
			public string Name = null ;
			public int Value = 0 ;
			public int Step = 1 ;
			/// <summary>
			/// Set on creation and by SetCounter; Count leaves it alone, so GetTickCountSpan
			/// measures from the last reset.
			/// </summary>
			public int TickCount = 0 ;
		}

		private CounterItem GetItem( string vName )
		{
			//ArrayList.GetEnumerator方法返回循环访问整个ArrayList的枚举数。
			foreach( CounterItem myItem in myItems )
			{
				if( string.Compare( myItem.Name , vName , true ) == 0 )
				{
					return myItem ;
				}
			}
			//计数器不存在时重新作出
			CounterItem vItem = new CounterItem();

			vItem.Name = vName ;
			vItem.TickCount = System.Environment.TickCount ;

			myItems.Add( vItem ) ;

			return vItem ;
		}

		private CounterItem GetItem( int index )
		{
			return (CounterItem)myItems[ index ];
		}

		public void SetCounter( string vName , int vValue )
		{
			CounterItem vItem = this.GetItem( vName ) ;
			vItem.Value = vValue ;
			vItem.TickCount = Environment.TickCount ;
		}

		public void SetCounter( int index , int vValue )
		{
			this.GetItem(index).Value = vValue ;
			this.GetItem(index).TickCount = Environment.TickCount ;
		}

		/// <summary>
		/// Also changes the stored step used by later Count(name) calls; e.g. SetCounter("a", 10,
		/// 5) then Count("a") returns 15.
		/// </summary>
		public void SetCounter( string vName , int vValue , int vStep )
		{
			CounterItem vItem = this.GetItem( vName ) ;
			vItem.Value = vValue ;
			vItem.Step = vStep ;
			vItem.TickCount = Environment.TickCount ;
		}

		public void SetCounter( int index , int vValue , int vStep )
		{
			this.GetItem(index).Value = vValue ;
			this.GetItem(index).Step = vStep ;
			this.GetItem(index).TickCount = Environment.TickCount ;
		}
        
		// 根据名称对应的计数值计数
		public int Count( string vName )
		{
			CounterItem vItem = this.GetItem( vName ) ;
			vItem.Value += vItem.Step ;
			return vItem.Value ;
		}

		//根据变量索引计数
		public int Count( int index )
		{
			CounterItem vItem = this.GetItem(index) ;
			vItem.Value += vItem.Step ;
			return vItem.Value ;
		}

		//根据名称加上指定的数来计数
		public int Count( string vName , int vStep )
		{
			// Adds vStep once without storing it; continuing the example, Count("a", 2) returns
			// 17, and the next Count("a") returns 22.
			CounterItem vItem = this.GetItem( vName ) ;
			vItem.Value += vStep ;
			return vItem.Value ;
		}

		//根据变量索引加上指定数来计数
		public int Count( int index , int vStep )
		{
			CounterItem vItem = this.GetItem(index) ;
			vItem.Value += vStep ;
			return vItem.Value ;
		}

		//根据名称得到变量的计数值
		public int GetValue( string vName )
		{
			return this.GetItem(vName).Value ;
		}

		//根据变量索引得到变量的计数值
		public int GetValue( int index )
		{
			return this.GetItem(index).Value ;
		}

		//计数器以及经过的时间
		public int GetTickCountSpan( string vName )
		{
			CounterItem vItem = this.GetItem( vName );
			return Environment.TickCount - vItem.TickCount ;
		}

		public int GetTickCountSpan( int index )
		{
			return Environment.TickCount - this.GetItem(index).TickCount ;
		}

		//根据计数器项目查找计数器项目在数组列表中的位置
		public int IndexOf( string vName )
		{
			// Never returns -1, since a missing name is created and appended first.
			CounterItem vItem = this.GetItem( vName );
			return myItems.IndexOf( vItem );
		}

		//清空计数器
		public void Clear()
		{
			// Removes every counter, so earlier indexes no longer refer to anything.
			myItems.Clear();
		}
	}
}
