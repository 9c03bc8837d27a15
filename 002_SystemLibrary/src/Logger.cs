using System;
using System.IO;

namespace SystemLibrary
{
	/// <summary>
	/// Appends one line per call to the shared log file SystemLibrary.log in the program's folder.
	/// </summary>
	public class Logger
	{
		private static readonly object m_fileLock = new object();
		private string m_name;

		/// <summary>
		/// The log file every logger writes to.
		/// </summary>
		public static string LogFilePath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemLibrary.log"); }
		}

		public Logger(string name)
		{
			m_name = name;
		}

		public void WriteToLog(LogLevel level, string message)
		{
			WriteToLog(level, message, null);
		}

		public void WriteToLog(LogLevel level, string message, Exception ex)
		{
			string line = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}", DateTime.Now, level, m_name, message);
			if (ex != null)
			{
				line += ex.Message + Environment.NewLine + ex.StackTrace;
			}

			lock (m_fileLock)
			{
				File.AppendAllText(LogFilePath, line + Environment.NewLine);
			}
		}
	}
}
