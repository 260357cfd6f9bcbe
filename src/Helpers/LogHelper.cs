/*
 * Appends timestamped lines to a per-application daily text file under a configured folder,
 * holding a lock for each write and returning the written line or, on any exception, whatever had
 * been formatted so far.
 */
using System;
using System.IO;
using System.Configuration;

namespace WELROTOR.SIX.Helpers
{
	public static class LogHelper
	{
		private static string path = String.IsNullOrEmpty(ConfigurationManager.AppSettings["DebugPath"]) ? @"c:\torrodor\six\log" : ConfigurationManager.AppSettings["DebugPath"];
		private static bool Debugvar = true;
		private static readonly object padlock = new object();
		public static string LogMessageToFile(string msg, string application)
		{
			string message = "";
			try
			{
				lock (padlock)
				{
					if (Debugvar == true)
					{
						if (!Directory.Exists(path))
							Directory.CreateDirectory(path);
						// The name joins "LOG_", the application, and the current day as yyyyMMdd.
						StreamWriter sw = File.AppendText(Path.Combine(path, "LOG_" + application + DateTime.Now.ToString("yyyyMMdd") + ".txt"));
						try
						{
							message = string.Format("{0:G}: {1}.", DateTime.Now, msg);
							sw.WriteLine(message);
						}
						finally
						{
							sw.Close();
						}
					}
				}
				return message;
			}
			catch (Exception)
			{
				// Empty unless the failure came after formatting, such as during WriteLine.
				return message;
			}
		}

	}
}
