using System;

namespace SystemLibrary
{
	/// <summary>
	/// The facts of this machine as one text.
	/// </summary>
	public class SystemInfo
	{
		public override string ToString()
		{
			return String.Format("Machine: {0}\nUser: {1}\nOS: {2}\nCLR: {3}",
				Environment.MachineName, Environment.UserName, Environment.OSVersion, Environment.Version);
		}
	}
}
