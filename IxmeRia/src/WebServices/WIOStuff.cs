/*
 * Declares the enums and marshalling structs for a web-service component used through interop.
 * Event and error values are plain integers. The string-carrying structs are laid out for
 * unmanaged code, and WIOConfiguration groups them with two further configuration blocks. Layout
 * and numbering both follow declaration order, so reordering members changes the marshalled layout
 * and the numeric values.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.WebServices
{
	/// <summary>
	/// There are two kinds: status is 0 and result is 1.
	/// </summary>
	internal enum WIOEventType
	{
		WIO_EVENT_TYPE_STATUS = 0,
		WIO_EVENT_TYPE_RESULT
	}

	/// <summary>
	/// Numbered implicitly from 0, so WIO_EVENT_STATUS_COMPLETED is 14. Adding a member anywhere
	/// but the end renumbers every member after it.
	/// </summary>
	internal enum WIOEvent
	{
		WIO_EVENT_SOLVE_SUCCESS = 0,
		WIO_EVENT_SOLVE_FAILED,
		WIO_EVENT_STATUS_VTR_STARTED,
		WIO_EVENT_STATUS_ADAPTER_VTR_RECEIVE_COMPLETED,
		WIO_EVENT_STATUS_ADAPTER_HTTP_SEND_COMPLETED,
		WIO_EVENT_STATUS_ADAPTER_HTTP_RECEIVE_COMPLETED,
		WIO_EVENT_STATUS_VOCR_CH_FILTER_STARTED,
		WIO_EVENT_STATUS_WEB_CH_STARTED,
		WIO_EVENT_STATUS_VOCR_PG_FILTER_STARTED,
		WIO_EVENT_STATUS_WEB_PG_STARTED,
		WIO_EVENT_STATUS_XDS_CHANNEL_PROCESS_FILTER,
		WIO_EVENT_STATUS_XDS_CHANNEL_PROCESS_WEB,
		WIO_EVENT_STATUS_XDS_PROGRAM_PROCESS_FILTER,
		WIO_EVENT_STATUS_XDS_PROGRAM_PROCESS_WEB,
		WIO_EVENT_STATUS_COMPLETED
	}

	/// <summary>
	/// Success is not zero here: eWIOGenericError is 0 and eWIOSuccess is 1, so default(ErrorID)
	/// reads as the generic error. The remaining members count up, ending with
	/// eWIOSolverTimeRangeInvalid at 55.
	/// </summary>
	internal enum ErrorID
	{
		eWIOGenericError = 0,
		eWIOSuccess,
		eWIOOutofMemory,
		eWIOWaitFailed,
		eWIOSockLibStartupFailed,
		eWIOSockLibShutdownFailed,
		eWIObSocketSendFailed,
		eWIObSocketRecvFailed,
		eWIOSocketClientClosed,
		eWIOEndPointTCPInitFailed,
		eWIOPEndPointTCPDeInitFailed,
		eWIOEndPointTCPWriteResultFailed,
		eWIOEndPointHTTPInitFailed,
		eWIOEndPointHTTPDeInitFailed,
		eWIOEndPointHTTPSendFailed,
		eWIOEndPointHTTPRecvFailed,
		eWIOEndPointHTTPRegisterHTTPCallbackFailed,
		eWIOEndPointHTTPUnregisterHTTPCallbackFailed,
		eWIOEndHTTPWriteResultFailed,
		eWIOAdapterTCPEndDead,
		eWIOAdapterRunException,
		eWIOAdapterThreadRunFailed,
		eWIOAdapterInitFailed,
		eWIOAdapterDeinitFailed,
		eWIOAdapterHTTPEndDead,
		eWIORequestQPeekFailed,
		eWIORequestQPopFailed,
		eWIORequestQFull,
		eWIORequestQInvalid,
		eWIOResultQueryFailed,
		eWIOResultClearFailed,
		eWIOResultInvalid,
		eWIOMachineInitFailed,
		eWIOMachineDeInitFailed,
		eWIOMachineManagerInitFailed,
		eWIOMachineProcessFailed,
		eWIOMachineProcessVOCRFailed,
		eWIOMachineProcessXDSFailed,
		eWIOMachineConfigInvalid,
		eWIOMachineWebServiceConfigInvalid,
		eWIOMachineProxyConfigInvalid,
		eWIOMachineVOCRConfigInvalid,
		eWIOMachineCreateRequestFailed,
		eWIOMachineAcceptRequestFailed,
		eWIOMachineProcessRequestFailed,
		eWIOMachineSBSearchFailed,
		eWIOStoreSearchNextFailed,
		eWIOStoreSearchFirstFailed,
		eWIOStoreSearchLastFailed,
		eWIOStoreSearchCurrentItemFailed,
		eWIOFrameSetEnumerationFailed,
		eWIOResultLookupFailed,
		eWIOSolverPreProcessFailed,
		eWIOSolverProcessFailed,
		eWIOSolverNotReadyToUse,
		eWIOSolverTimeRangeInvalid
	}


	/// <summary>
	/// This is not a clean bit set. The first three values are single bits, but the program-node
	/// values sit on 0xff00 and the episode values on 0xfff0, so 0xff01 also carries
	/// WIO_KA_CHANNEL_NAME's 0x1 bit. Compare with equality rather than a bitwise test.
	/// </summary>
	internal enum WIOKeyAttributeType
	{
		WIO_KA_UNKNOWN					= 0,
		WIO_KA_CHANNEL_NAME				= 0x1,
		WIO_KA_CHANNEL_NUMBER			= 0x2,
		WIO_KA_PROGRAM_NODE				= 0x4,
		WIO_KA_PROGRAM_NODE_PROGRAM_ID	= 0x0ff01,
		WIO_KA_PROGRAM_NODE_STATION_ID	= 0x0ff02,
		WIO_KA_PROGRAM_NODE_CHANNEL_NAME= 0x0ff04,
		WIO_KA_PROGRAM_NODE_CHANNEL_LOGO_URL		= 0x0ff08,
		WIO_KA_PROGRAM_NODE_USE_EPISODE	= 0x0ff10,
		WIO_KA_PROGRAM_EPISODE_NODE		= 0x0fff1,
		WIO_KA_PROGRAM_EPISODE_ID		= 0x0fff2,
		WIO_KA_PROGRAM_EPISODE_DURATION = 0x0fff4
	}

	/// <summary>
	/// Sequential layout keeps fields in declaration order when marshalled, so reordering them
	/// changes the unmanaged struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	internal struct WIOWebServiceParams
	{
		/// <summary>
		/// Marshals as a pointer to a null-terminated UTF-16 string, and a null string passes a
		/// null pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szZipCode;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szLineupId;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szRegionName;
		/// <summary>
		/// Without MarshalAs, a bool field in a struct marshals as a 4-byte BOOL.
		/// </summary>
		public bool   m_bAuthenticated;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szCallerId;
		public bool   m_bIsDVR;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szWIOWebServiceURL;
	}

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	internal struct ProxyParams
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szProxyServerURL;
		public bool   m_bAuthRequired;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szUserName;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string m_szPassword;
	}

	internal struct WIOConfiguration
	{
		public ProxyParams	   m_proxy_params;
		public WIOWebServiceParams	m_webservice_params;
		public VOCRConfig	   m_vocr_params;
		public WIOInput		   m_wio_input;
	}
}  //IxmeRia.WebServices
