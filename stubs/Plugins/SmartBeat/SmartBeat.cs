// Stands in for SmartBeat.SmartBeat of the SmartBeat crash-reporting SDK for Unity (the calls
// into the reporter). No report leaves the device: it keeps whether the reporter was started
// (by SmartBeatBehaviour) and the user id the reports would carry.
namespace SmartBeat
{
	public static class SmartBeat
	{
		private static bool _bInitialized = false;
		private static string _userId = null;

		public static bool m_bInitialized
		{
			get { return _bInitialized; }
		}

		public static string m_userId
		{
			get { return _userId; }
		}

		internal static void init()
		{
			_bInitialized = true;
		}

		public static void setUserId(string userId)
		{
			_userId = userId;
		}
	}
}
