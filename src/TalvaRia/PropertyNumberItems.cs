using System;

namespace TalvaRia
{
	/// <summary>
	/// Integer row, typed in the grid's TextBox; text that is no integer is refused.
	/// </summary>
	public class PropertyIntegerItem : PropertyStringItemBase
	{
		public int IntValue = 0;

		public override string DisplayValue
		{
			get { return IntValue.ToString(); }
			set
			{
				int v;
				if(value!=null && int.TryParse(value.Trim(),out v))
				{
					IntValue = v;
					OnChanged();
				}
			}
		}
	}

	/// <summary>
	/// Floating point row, typed in the grid's TextBox; text that is no number is refused.
	/// </summary>
	public class PropertyDoubleItem : PropertyStringItemBase
	{
		public double DblValue = 0;

		public override string DisplayValue
		{
			get { return DblValue.ToString(); }
			set
			{
				double v;
				if(value!=null && double.TryParse(value.Trim(),out v))
				{
					DblValue = v;
					OnChanged();
				}
			}
		}
	}

	/// <summary>
	/// Date and time row, typed in the grid's TextBox; text that is no date is refused.
	/// </summary>
	public class PropertyDateTime : PropertyStringItemBase
	{
		public DateTime dtmValue = DateTime.MinValue;

		public override string DisplayValue
		{
			get { return dtmValue.ToString("yyyy-MM-dd HH:mm:ss"); }
			set
			{
				DateTime v;
				if(value!=null && DateTime.TryParse(value.Trim(),out v))
				{
					dtmValue = v;
					OnChanged();
				}
			}
		}
	}
}
