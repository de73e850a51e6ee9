namespace PellaZo
{
	#region Using Directive
	using System.Collections;
	using System.Windows.Forms;
	using JalroRia;
	#endregion
	public class PellaZoImageList:XImageList
	{
		public override int Add(string vName)
		{
			// Looks the name up as an embedded resource under the "PellaZo.image." prefix; an
			// unknown name gives a null stream and Add returns -1.
			return Add(vName,base.GetType().Assembly.GetManifestResourceStream("PellaZo.image."+vName));
		}
		public void AddRange(ICollection vNames)
		{
			// Each entry must be a string, or the cast in the loop throws.
			foreach(string vName in vNames)
			{
				Add(vName,base.GetType().Assembly.GetManifestResourceStream("PellaZo.image."+vName));
			}
		}
		public PellaZoImageList():base(){}
		public PellaZoImageList(ICollection vNames)
		{
			AddRange(vNames);		
		}
	}
}
