/*
 * Deletes two designer metadata assemblies from the WindowsCE\DesignerMetadata folder under the
 * Compact Framework v2.0 install root when the first argument is "r"; otherwise copies them there
 * from the folder named by the second argument, overwriting.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace InstallToVS
{
	public class Install
	{
		[STAThread]
		static void Main(string[] args)
		{
			// A missing registry key, value or argument throws and ends the program silently.
			try
			{
				RegistryKey regkey= 
            Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETCompactFramework\v2.0.0.0\InstallRoot");
				string preboltpath=(string)regkey.GetValue("");
				if(preboltpath.Length>0)
				{
					bool delete=args[0]=="r";
					preboltpath=Path.Combine(preboltpath,@"WindowsCE\DesignerMetadata");
					foreach (string fileName in 
						     new string[]
							 {
							  "JalveVex.Instrumentation.PocketPC.asmmeta.dll",
							  "JalveVex.Instrumentation.WindowsCE.asmmeta.dll"
							 })
					{
						// Failures are caught per file, so one failing file does not stop the
						// other.
						try
						{
							if(delete)
								File.Delete(Path.Combine(preboltpath,fileName));
							else
								File.Copy(Path.Combine(args[1],fileName),Path.Combine(preboltpath,fileName),true);
						}
						catch{}
					}
				}
			}
			catch{}
		}
	}
}
