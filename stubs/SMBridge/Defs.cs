// Stand-in for the box library's definitions (SMBridge.SBILBridge.Defs): the property ids, status
// codes and proxy types that the SDK names. The numbers are this stand-in's own.
namespace SMBridge.SBILBridge.Defs
{
	/// <summary>
	/// Property ids. Ids may be per object kind: on a Request, PortalURL names its list of results.
	/// </summary>
	public enum SBILProperty
	{
		// A box, as DiscoverLocal and ResolveSRS report it
		DoctorSBIFinderID = 100,
		DoctorSBIName,
		DoctorSBIPIPAddress,
		DoctorSBIPIPPort,
		DoctorSBIPIPDoctorTypeID,
		DoctorSBIIPDoctorFlags,
		DoctorSBIUpdates,
		DoctorSBIPingPeriod,
		DoctorSBIRestored,
		DoctorSBILastPingReceived,
		DoctorSBINextPingEstimated,
		DoctorSBIRemoteViewing,

		// The core
		PortalURL = 200,
		PortalPort,
		/// <summary>
		/// Read from the core: a PropSet holding a copy of its settings, proxy settings included.
		/// </summary>
		kSBILPropTestProxy = 300,
	}

	/// <summary>
	/// The core's settings by their setting names. Where two names stand for one value they share
	/// its id. Id 504 (the proxy configuration script) has no name here: the SDK uses the number.
	/// </summary>
	public static class SBILProperties
	{
		public const SBILProperty SRS_ADDR = SBILProperty.PortalURL;
		public const SBILProperty SRS_INT_PORT = SBILProperty.PortalPort;
		public const SBILProperty RELAY_URL = (SBILProperty)202;
		public const SBILProperty SBIL_PROXY_AUTODETECT = (SBILProperty)500;
		public const SBILProperty SBIL_PROXY_TYPE = (SBILProperty)501;
		public const SBILProperty SBIL_PROXY_URL = (SBILProperty)502;
		public const SBILProperty SBIL_PROXY_PORT = (SBILProperty)503;
		public const SBILProperty SBIL_PROXY_USE_SCRIPT = (SBILProperty)505;
		public const SBILProperty SBIL_PROXY_USERID = (SBILProperty)506;
		public const SBILProperty SBIL_PROXY_PASSWORD = (SBILProperty)507;
		public const SBILProperty SBIL_USER_IE_SETTING = (SBILProperty)508;
		public const SBILProperty SBIL_PROXY_TEST_URL = (SBILProperty)509;
		public const SBILProperty SBIL_SBL_USE_SETTINGS = (SBILProperty)600;
	}

	/// <summary>
	/// The code each request's status notifications carry.
	/// </summary>
	public enum SBILStatusCode
	{
		DiscoverLocal = 1,
		SrsResolve,
		kSBILStatusTestProxyConnection,
	}

	/// <summary>
	/// NoValue is a direct connection; the proxy types take NetworkProxyType's numbers (1 HTTPS,
	/// 2 SOCKS, 3 SOCKS4, 4 HTTP).
	/// </summary>
	public enum SBILProxyType
	{
		NoValue = 0,
	}

	/// <summary>
	/// Where a request stands; every value but Pending is final.
	/// </summary>
	public enum SBILRequestStatus
	{
		Pending,
		Succeeded,
		Failed,
		Cancelled,
		Timeout,
	}
}
