using System;
using System.Windows.Forms;

namespace SystemLibrary
{
	/// <summary>
	/// Provides information about the machine and processes queued product feedback.
	/// </summary>
	public class InformationCenter : SingletonNotFullLazy<InformationCenter>
	{
		#region Field Definitions Private
		private SystemInfo m_systemInfo = new SystemInfo();
		private FeedbackProcessor m_feedbackProcessor = new FeedbackProcessor();
		/// <summary>
		/// The timer is static, so a second InformationCenter instance would attach another tick
		/// handler to the same timer.
		/// </summary>
		static private Timer m_myTimer = new Timer();
        #endregion

		#region Class Implementation
		/// <summary>
		/// Starts the timer that processes the feedback queue every second.
		/// </summary>
		public InformationCenter()
		{
			m_myTimer.Tick += new EventHandler(TimerEventProcessor);
			// The Windows Forms timer raises Tick on the UI thread, so it needs a message loop for
			// the ticks to fire.
			m_myTimer.Interval = 1000;
			m_myTimer.Start();
		}

		/// <summary>
		/// methods for the 'm_systemInfo'
		/// </summary>
		public SystemInfo GetSystemInfo()
        {
			return m_systemInfo;
        }

		/// <summary>
		/// Processes the feedback queue on each timer tick.
		/// </summary>
		private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
		{
			// The timer is stopped while the queue is processed so that a long run cannot overlap
			// with the next tick. Setting Enabled to true afterwards restarts it with a full
			// interval.
			m_myTimer.Stop();
			m_feedbackProcessor.ProcessQueue();			
			m_myTimer.Enabled = true;
		}
        #endregion

		#region Feedback Processor and Implementation
		/// <summary>
		/// Adds product feedback to the queue
		/// </summary>
		public void AddFeedback(string productFeedback)
		{
			m_feedbackProcessor.AddFeedback(productFeedback);
        }
    #endregion
	}
}
