/*
 * Adds a list of value/text items to a text control and stores it in the property package under
 * "listitems".
 */
namespace ZenviVio.ControlBase
{
	using JalroRia;
	using ZenviVio;
	using TalvaRia;
	using TalneRia;
	public class DesignListControlBase:DesignTextControl
	{
		protected virtual bool ListStrings
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// The whole collection is replaced only when the package marks listitems as modified.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			if(Loader.HasModified("listitems"))
				myListItems=Loader.GetValueTextCollection("listitems");
			return base.LoadProperties (Loader);
		}

		public override bool SaveProperties(IPropertyPackage Saver)
		{
			// The list is always written, even when empty.
			Saver.SetValueTextCollection("listitems",myListItems);
			return base.SaveProperties (Saver);
		}

		public ValueTextCollection ListItems
		{
			get
			{
				return myListItems;
			}
			set
			{
				myListItems=value;
			}
		}
		/// <summary>
		/// The list starts as an empty collection, so Count checks in subclasses work before
		/// anything is loaded.
		/// </summary>
		protected TalneRia.ValueTextCollection myListItems=new	TalneRia.ValueTextCollection();
		public DesignListControlBase()
		{
		}
	}
}
