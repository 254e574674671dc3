namespace RallaTro
{
	/// <summary>
	/// Protokollierung ueber log4net
	/// </summary>
	public interface ILogging
	{
		/// <summary>
		/// The implementations here swallow logger exceptions, so logging cannot break the caller.
		/// </summary>
		void logInfo(string text);
		void logDebug(string text);
		void logError(string text);
		void logFatal(string text);
		void logWarning(string text);
	}
}
