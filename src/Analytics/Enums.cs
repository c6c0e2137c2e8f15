/*
 * Enums for analytics log verbosity, event recording outcomes and user gender.
 */
namespace Analytics
{
	/// <summary>
	/// Log level.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// Values rise from 0 in order, so Debug is 2 and All is 3.
		/// </summary>
		None = 0, // No log
		CriticalOnly, // Critical log output
		Debug, // Debug level log output, CriticalOnly is also included
		All, // Full details
	}

	/// <summary>
	/// The record id status.
	/// </summary>
	public enum EventRecordStatus
	{
		/// <summary>
		/// Later members count up from Failed = 0, so Recorded is 1.
		/// </summary>
		Failed = 0, // If sending was failed, return the failed.
		Recorded, // If recorded successful, return the Recorded.
		UniqueCountExceeded, // Name(key) of Dimension count exceed max.
		ParamsCountExceeded, // Dimension count exceed max.
		LogCountExceeded, // The number of log count exceeds the max number to record.
		LoggingDelayed, // Event logging delayed
	}

	/// <summary>
	/// Gender - male or female ?
	/// </summary>
	public enum UserGender
	{
		/// <summary>
		/// Male is 1 and Female 2, counting on from None = 0.
		/// </summary>
		None = 0,
		Male,
		Female
	}
}
