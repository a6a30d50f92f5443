/*
 * Appends a timestamped line to ErrorLog.txt in a folder under the temp directory, creating that
 * folder first; any failure is reported on standard error instead.
 */
using System;
using System.IO;

namespace MsgViewer
{
	public static class Log
	{
		public static void WriteErrorLog (string text)
		{
			try {
				string strTemp = Path.GetTempPath();
				if(strTemp.Substring(strTemp.Length-1,1) != "/"){strTemp += "/";}
				strTemp = strTemp + "TalsaTix/OLMViewer/";
				Directory.CreateDirectory(strTemp);
				File.AppendAllText(strTemp + "ErrorLog.txt", DateTime.Now.ToString() + " " + text + Environment.NewLine);
			} catch ( Exception e ) {
				Console.Error.WriteLine( "Log not written: " + e.Message + ": " + text);
			}
		}
	}
}
