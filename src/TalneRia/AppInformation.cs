using System;
using System.IO;
using System.Windows.Forms;

namespace TalneRia
{
	/// <summary>
	/// Information about the running program. Save records it in
	/// "&lt;application data&gt;/&lt;ProductName&gt;/appinfo.ini" (section [Application]), so the
	/// program can be found by name.
	/// </summary>
	public class AppInformation
	{
		private static AppInformation myLocal = new AppInformation();

		/// <summary>
		/// The information of this program.
		/// </summary>
		public static AppInformation Local
		{
			get { return myLocal; }
		}

		private string strProductName = null;
		public string ProductName
		{
			get { return strProductName; }
			set { strProductName = value; }
		}

		private string strDescription = null;
		public string Description
		{
			get { return strDescription; }
			set { strDescription = value; }
		}

		/// <summary>
		/// Writes ProductName, Description and the path of the executable. Does nothing while
		/// ProductName is blank.
		/// </summary>
		public void Save()
		{
			if(StringFormatHelper.IsBlankString(strProductName)) return;
			string dir = Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
				strProductName);
			Directory.CreateDirectory(dir);
			IniFile ini = new IniFile();
			ini.SetValue("Application", "ProductName", strProductName);
			ini.SetValue("Application", "Description", strDescription);
			ini.SetValue("Application", "ExecutablePath", Application.ExecutablePath);
			ini.Write(Path.Combine(dir, "appinfo.ini"));
		}
	}
}
