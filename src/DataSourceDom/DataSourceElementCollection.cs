/*
 * Keeps an ordered list of DataSourceElement children in an ArrayList and exposes it through
 * ICollection, plus lookup by position or by name. Add and Insert make the owner element each
 * added element's parent when an owner was given. Remove, RemoveAt and Clear only drop entries
 * from the list and never call SetParent.
 */
using System;
using System.Collections;

namespace DataSourceDom
{
	public class DataSourceElementCollection : ICollection 
	{
		protected DataSourceElement myOwnerElement = null;
		protected ArrayList myList = new ArrayList();
		public DataSourceElementCollection(DataSourceElement myOwner)
		{
			myOwnerElement = myOwner;
		}

		public DataSourceElement OwnerElement
		{
			get { return myOwnerElement; }
		}


		public DataSourceElement this[int index]
		{
			get { return (DataSourceElement)myList[index]; }
		}
		/// <summary>
		/// Scans the list in order and returns the first element whose Name equals vName, or null
		/// when none matches.
		/// </summary>
		public DataSourceElement this[string vName]
		{
			get
			{
				foreach (DataSourceElement ds in myList)
					if (ds.Name == vName)
						return ds;

				return null;
			}
		}

		/// <summary>
		/// Duplicates are not checked, so the same element can be added twice.
		/// </summary>
		public void Add(DataSourceElement ds)
		{
			myList.Add(ds);
			if (myOwnerElement != null)
				ds.SetParent(myOwnerElement);
		}
		public void Insert(int index,DataSourceElement ds)
		{
			// An element already in the list is moved rather than duplicated, so index counts
			// positions after its removal: with [a,b,c], Insert(2,a) gives [b,c] and then [b,c,a].
			if (myList.Contains(ds))
				myList.Remove(ds);
			myList.Insert(index,ds);
			if (myOwnerElement != null)
				ds.SetParent(myOwnerElement);
		}
		public void Remove(DataSourceElement ds)
		{
			myList.Remove(ds);
		}
		public void RemoveAt(int index)
		{
			myList.RemoveAt(index);
		}
		public void Clear()
		{
			myList.Clear();
		}
		public int IndexOf(DataSourceElement ds)
		{
			return myList.IndexOf(ds);
		}
		public bool Contains(DataSourceElement ds)
		{
			return myList.Contains(ds);
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public int Count
		{
			get { return myList.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			myList.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get { return myList.SyncRoot; }
		}

		public IEnumerator GetEnumerator()
		{
			return myList.GetEnumerator();
		}
    }
}
