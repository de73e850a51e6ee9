using System;
using System.Collections;
using System.Drawing;

namespace ZenviVio
{
	/// <summary>
	/// An ordered list of design elements.
	/// </summary>
	public class DesignElementList : ICollection
	{
		protected ArrayList myItems = new ArrayList();
		protected DesignDocument myOwnerDocument = null;
		protected DesignElement myOwnerElement = null;

		public DesignElementList()
		{
		}

		/// <summary>
		/// Raised after elements are added or inserted.
		/// </summary>
		public event EventHandler ItemChange = null;

		protected void OnItemChange()
		{
			if (ItemChange != null)
				ItemChange(this, EventArgs.Empty);
		}

		public void SetOwnerDocument(DesignDocument doc)
		{
			myOwnerDocument = doc;
		}

		public void SetOwnerElement(DesignElement element)
		{
			myOwnerElement = element;
		}

		public DesignElement this[int index]
		{
			get{ return (DesignElement)myItems[index]; }
		}

		/// <summary>
		/// The first element with that ID, or null.
		/// </summary>
		public DesignElement this[string id]
		{
			get
			{
				foreach (DesignElement element in myItems)
					if (element.ID == id) return element;
				return null;
			}
		}

		public int Count
		{
			get{ return myItems.Count; }
		}

		/// <summary>
		/// The last element, or null when the list is empty.
		/// </summary>
		public DesignElement LastElement
		{
			get
			{
				if (myItems.Count == 0) return null;
				return (DesignElement)myItems[myItems.Count - 1];
			}
		}

		/// <summary>
		/// The union of the elements' bounds; Empty when the list is empty.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				Rectangle result = Rectangle.Empty;
				for (int i = 0; i < myItems.Count; i++)
				{
					Rectangle r = ((DesignElement)myItems[i]).Bounds;
					result = (i == 0) ? r : Rectangle.Union(result, r);
				}
				return result;
			}
		}

		public int Add(DesignElement element)
		{
			int index = myItems.Add(element);
			OnItemChange();
			return index;
		}

		public void AddRange(ICollection elements)
		{
			myItems.AddRange(elements);
			OnItemChange();
		}

		public void Insert(int index, DesignElement element)
		{
			myItems.Insert(index, element);
			OnItemChange();
		}

		public bool Contains(DesignElement element)
		{
			return myItems.Contains(element);
		}

		public int IndexOf(DesignElement element)
		{
			return myItems.IndexOf(element);
		}

		public void Remove(DesignElement element)
		{
			myItems.Remove(element);
		}

		public void RemoveAt(int index)
		{
			myItems.RemoveAt(index);
		}

		public void Clear()
		{
			myItems.Clear();
		}

		/// <summary>
		/// Drops every element from index Length on.
		/// </summary>
		public void RemoveToFixLenght(int Length)
		{
			if (Length >= 0 && myItems.Count > Length)
				myItems.RemoveRange(Length, myItems.Count - Length);
		}

		public void Sort(IComparer comparer)
		{
			myItems.Sort(comparer);
		}

		public void Reverse()
		{
			myItems.Reverse();
		}

		/// <summary>
		/// Stable sort by LayerGroup: elements keep their order inside a group, and higher groups
		/// (links) come last, so they are painted last and hit first.
		/// </summary>
		public void SortLayerGroup()
		{
			for (int i = 1; i < myItems.Count; i++)
			{
				object item = myItems[i];
				int group = ((DesignElement)item).LayerGroup;
				int j = i - 1;
				while (j >= 0 && ((DesignElement)myItems[j]).LayerGroup > group)
				{
					myItems[j + 1] = myItems[j];
					j--;
				}
				myItems[j + 1] = item;
			}
		}

		/// <summary>
		/// The elements that are instances of t (SubClass true: t, its subclasses and interfaces;
		/// false: exactly t).
		/// </summary>
		public DesignElementList GetElementsByType(Type t, bool SubClass)
		{
			DesignElementList result = new DesignElementList();
			foreach (DesignElement element in myItems)
				if (SubClass ? t.IsInstanceOfType(element) : element.GetType() == t)
					result.myItems.Add(element);
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			return myItems.GetEnumerator();
		}

		public void CopyTo(Array array, int index)
		{
			myItems.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get{ return false; }
		}

		public object SyncRoot
		{
			get{ return myItems.SyncRoot; }
		}
	}
}
