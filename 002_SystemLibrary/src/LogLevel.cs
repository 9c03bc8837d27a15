namespace SystemLibrary
{
	/// <summary>
	/// The severity of a log line.
	/// </summary>
	public enum LogLevel
	{
		LOGLEVEL_DEBUG,
		LOGLEVEL_INFORMATION,
		LOGLEVEL_WARNING,
		LOGLEVEL_ERROR,
		LOGLEVEL_FATAL
	}
}
