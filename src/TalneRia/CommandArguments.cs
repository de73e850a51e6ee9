/*
 * Lazily builds one shared name/value set from the process command line, splitting each argument
 * at its first '='.
 */
using System;
using System.Collections.Specialized;

namespace TalneRia
{
	public class CommandArguments : NameValueCollection
	{
		public static CommandArguments Instance
		{
			get
			{
				if (myInstance==null) myInstance=new CommandArguments();
				return(myInstance);
			}
		}

		private static CommandArguments myInstance=null;

		private CommandArguments()
		{
			string[] args=Environment.GetCommandLineArgs();
			if(args!=null)
			{
				int iPos;
				foreach(string arg in args)
				{
					iPos=arg.IndexOf('=');
					// A repeated key keeps its last value, and an argument with no '=' after its
					// first character gets an empty value.
					if(iPos>0) this.Set(arg.Substring(0,iPos),arg.Substring(iPos+1));
					else this.Set(arg,"");
				}
			}
		}

	}
}
