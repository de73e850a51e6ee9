/*
 * Holds named colors in a list. The constructor loads each public static property of Color and
 * then of SystemColors by reflection. Callers look entries up by position, by name or by ARGB
 * value.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Drawing;

namespace TalneRia
{
	public class ColorCollection : CollectionBase 
	{
		public ColorItem this[int index]  
		{
			get  
			{
				return((ColorItem)List[index]);
			}
		}

		public Color GetColor(int index)
		{
			return(((ColorItem)List[index]).ColorValue);
		}

		public ColorItem LastItem
		{
			get
			{
				// Returns null instead of throwing when the list is empty.
				if(Count>0) return((ColorItem)List[Count-1]);
				else return(null);
			}
		}

		public ColorItem[] ToArray()
		{
			return((ColorItem[])InnerList.ToArray(typeof(ColorItem)));
		}

		public Color GetColor(string vName,Color DefaultValue)
		{
			foreach( ColorItem item in this )
			{
				// The name match is exact and case-sensitive, and the first matching entry wins.
				if(item.Name==vName) return(item.ColorValue);
			}
			return(DefaultValue);
		}

		public int IndexOf(Color vColor)
		{
			for(int i=0;i<List.Count;i++)
			{
				Color color=((ColorItem)List[i]).ColorValue;
				// Only ARGB is compared, so a named color and an unnamed one with the same
				// components match; the first such index is returned.
				if(color.ToArgb()==vColor.ToArgb())
				{
					return(i);
				}
			}
			return(-1);
		}

		public void Add(string vName, Color vColor)  
		{
			ColorItem lvi=new ColorItem();
			lvi.Name=vName;
			lvi.ColorValue=vColor;
			List.Add(lvi);
		}
   
		public ColorCollection()
		{
			AddItem(typeof(Color));
			AddItem(typeof(SystemColors));
		}

		private void AddItem(Type t)
		{
			PropertyInfo[] pList=t.GetProperties(BindingFlags.Static|BindingFlags.Public);
			foreach(PropertyInfo p in pList)
			{
				Add(p.Name,(Color)p.GetValue(null,null));
			}
		}

		public class ColorItem
		{
			public Color ColorValue;
			public string Name;
			public ColorItem()
			{
			}
		}
	}
}
