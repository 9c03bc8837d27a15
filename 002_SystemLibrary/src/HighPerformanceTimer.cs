using System.Runtime.InteropServices;

namespace SystemLibrary {
	/// <summary>
	/// A simple stopwatch timer based on the high-resolution performance counter
	/// </summary>
	public class HighPerformanceTimer {
		/// <summary>
		/// counter values and frequency of the timer
		/// </summary>
		protected long m_counterStart = 0;
		/// <summary>
		/// Holds the counter value at the last Elapsed read, which is the base for the next
		/// interval.
		/// </summary>
		protected long m_counterElapsed = 0;
		protected long m_counterFrequency = 0;

		/// <summary>
		/// declared in kernel32.dll
		/// </summary>
		[DllImport("kernel32.dll")]
		protected static extern bool QueryPerformanceCounter(ref long lpPerformanceCount);

		/// <summary>
		/// declared in kernel32.dll
		/// </summary>
		[DllImport("kernel32.dll")]
		protected static extern bool QueryPerformanceFrequency(ref long lpFrequency);
		/// <summary>
		/// constructor for the timer object
		/// </summary>
		public HighPerformanceTimer() {
			// just exec these function once
			QueryPerformanceCounter(ref m_counterStart);
			m_counterElapsed = m_counterStart;
			QueryPerformanceFrequency(ref m_counterFrequency);
		}
		/// <summary>
		/// get elapsed time in seconds since the last reading
		/// </summary>
		public double Elapsed {
			get {
				long now = 0;
				QueryPerformanceCounter(ref now);

				long ticks = now - m_counterElapsed;
				// Counter ticks are converted to seconds by dividing by the frequency. For
				// example, 3,000,000 ticks at 10,000,000 per second gives 0.3 seconds.
				double time = ticks / (double)m_counterFrequency;

				// Moving the base forward makes each Elapsed read return the time since the
				// previous read, not the time since construction.
				m_counterElapsed = now;

				return time;
			}
		}
		/// <summary>
		/// give frequency of the timer in units of clocks/sec, not necessarily Hz
		/// </summary>
		public long Frequency {
			get { return m_counterFrequency; }
		}

		/// <summary>
		/// give the current value of the counter without normalizing it to time
		/// </summary>
		public long Now {
			get {
				long now = 0;
				QueryPerformanceCounter(ref now);
				return now;
			}
		}
	}
}
