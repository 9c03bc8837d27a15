using System.Collections.Generic;

namespace SystemLibrary
{
	/// <summary>
	/// Queues product feedback from any thread and writes it to the log when processed.
	/// </summary>
	public class FeedbackProcessor
	{
		private Queue<string> m_queue = new Queue<string>();
		private Logger m_logger = new Logger("Feedback");

		public void AddFeedback(string productFeedback)
		{
			lock (m_queue)
			{
				m_queue.Enqueue(productFeedback);
			}
		}

		public void ProcessQueue()
		{
			lock (m_queue)
			{
				while (m_queue.Count > 0)
				{
					m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION, "Feedback: " + m_queue.Dequeue());
				}
			}
		}
	}
}
