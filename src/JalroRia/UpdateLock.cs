using System;

namespace JalroRia
{
	/// <summary>
	/// Nesting counter of Begin/EndUpdate; Update is raised when the outermost EndUpdate ends.
	/// </summary>
	public class UpdateLock
	{
		private int intLevel = 0;

		public event EventHandler Update;

		public bool Updating
		{
			get { return intLevel>0; }
		}

		public void BeginUpdate()
		{
			intLevel++;
		}

		public void EndUpdate()
		{
			if(intLevel>0) intLevel--;
			if(intLevel==0 && Update!=null) Update(this,null);
		}
	}
}
