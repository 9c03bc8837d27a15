using System.Collections;

namespace SystemLibrary {
	/// <summary>
	/// Provides facility to check registration codes.
	/// </summary>
	public class ProductRegisterCodes {
		/// <summary>
		/// Checks whether the given code is a known product code.
		/// </summary>
		public bool IsGuidExists(string guidToCheck) {
			// check how much time this function took
			double elapsedTime = m_timer.Elapsed;

			// The lookup is by key only, so the values stored in the table are never read here. A
			// null argument makes Hashtable throw.
			bool foundValue = m_productGuids.ContainsKey(guidToCheck);

			elapsedTime = m_timer.Elapsed;

			return foundValue;
		}

		/// <summary>
		/// known product codes
		/// </summary>
		protected Hashtable m_productGuids = new Hashtable(2000);
		/// <summary>
		/// Each read of Elapsed resets the timer's reference point, so the second read measures
		/// only the lookup.
		/// </summary>
		private HighPerformanceTimer m_timer = new HighPerformanceTimer();
	}
}
