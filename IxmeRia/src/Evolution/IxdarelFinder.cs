/*
 * Finds boxes through an SBIL core, either with a DiscoverLocal request on the LAN or with a
 * ResolveSRS lookup against the server whose address and port are stored on the core. The public
 * Find and Discover methods start one of three asynchronous operations under SyncRoot. The
 * operation set then calls back into OnOperationInProgress and OnOperationCompleted, which turn
 * raw PropSet results into information objects and raise the matching event from _eventSources.
 * Discovery reports each box as soon as it arrives, while FindOnLAN searches the same kind of
 * result at completion for one finder ID. Each PropSet read here is disposed once its values have
 * been copied out.
 */
using System;
using System.Collections.Generic;
using System.Net;
using IxmeRia.Core;
using IxmeRia.Evolution.Generic;
using IxmeRia.Utils;
using SMBridge.SBILBridge;
using SMBridge.SBILBridge.Defs;

namespace IxmeRia.Evolution
{
	using Utils = IxmeRia.Evolution.Generic.Utils;

	public class IxdarelFinder : Entity
	{
		public const int DefaultDiscoverOnLANTimeout = 5000;
		public const int DefaultFindOnLANTimeout     = 1000;
		public const int DefaultFindOnSRSTimeout     = 30000;
		/// <summary>
		/// Sentinel that the timeout setters replace with the matching default; for example,
		/// setting FindOnLANTimeout to -1 stores 1000.
		/// </summary>
		public const int DefaultValue                = -1;

		/// <summary>
		/// Each value is an index into _eventSources, which is built from this enum type, so the
		/// event accessors and the Raise calls depend on these members keeping their positions.
		/// </summary>
		private enum EventID
		{
			IxdarelDiscovered,
			DiscoverOnLANCompleted,
			FindOnLANCompleted,
			FindOnSRSCompleted
		}

		/// <summary>
		/// Each value is the id given to its descriptor and the index into AsyncOperations, and it
		/// comes back as operationID in the callbacks.
		/// </summary>
		private enum OperationID
		{
			DiscoverOnLAN,
			FindOnLAN,
			FindOnSRS
		}

		public class IxdarelInformation
		{
			/// <summary>
			/// Copies the address, port, name and finder ID out of a result set and does not keep
			/// the PropSet, so callers may dispose it after construction.
			/// </summary>
			internal IxdarelInformation(PropSet sbilInformation)
			{
				_ipAddress = PropertyUtils.GetPropertyValue<String>(sbilInformation, SBILProperty.DoctorSBIPIPAddress);
				_ipPort    = PropertyUtils.GetPropertyValue<int>   (sbilInformation, SBILProperty.DoctorSBIPIPPort);
				_name      = PropertyUtils.GetPropertyValue<String>(sbilInformation, SBILProperty.DoctorSBIName);
				_finderID  = PropertyUtils.GetPropertyValue<String>(sbilInformation, SBILProperty.DoctorSBIFinderID);
			}

			public String IPAddress { get { return _ipAddress; } }
			public int    IPPort    { get { return _ipPort; } }
			public String Name      { get { return _name; } }
			public String FinderID  { get { return _finderID; } }

			private String _ipAddress;
			private int    _ipPort;
			private String _name;
			private String _finderID;
		}

		public class IxdarelLANInformation : IxdarelInformation
		{
			/// <summary>
			/// The base constructor runs first, so IPAddress is already set when ProcessDeviceType
			/// needs it for the ARP fallback.
			/// </summary>
			internal IxdarelLANInformation(PropSet discoverOnLANInformation) : base(discoverOnLANInformation)
			{
				ProcessDeviceType (discoverOnLANInformation);
				ProcessDeviceFlags(discoverOnLANInformation);
			}

			public Ixdarel.Type Type              { get { return _type; } }
			public bool          IsStreaming       { get { return _isStreaming; } }
			public bool          IsUnconfigured    { get { return _isUnconfigured; } }
			public bool          IsWANEnabled      { get { return _isWANEnabled; } }
			public bool          HasErrorLog       { get { return _hasErrorLog; } }

			/// <summary>
			/// Pulls results one at a time until one carries the wanted finder ID. Each set that
			/// does not match is disposed inside the loop, while the match is returned undisposed
			/// and the caller must dispose it. Returns null once the request yields nothing more.
			/// </summary>
			internal static PropSet GetDataFromDiscoverLocalRequest(Request discoverOnLANRequest, String finderID)
			{
				while (true)
				{
					PropSet ixdarelInfo = GetDataFromDiscoverLocalRequest(discoverOnLANRequest);
					if (ixdarelInfo == null)
						break;

					String ixdarelFinderID = PropertyUtils.GetPropertyValue<String>(ixdarelInfo, SBILProperty.DoctorSBIFinderID);
					if (finderID == ixdarelFinderID)
						return ixdarelInfo;

					ixdarelInfo.Dispose();
				}
				return null;
			}

			/// <summary>
			/// Callers treat each call as taking the next result of the request, and they stop when
			/// it returns null.
			/// </summary>
			internal static PropSet GetDataFromDiscoverLocalRequest(Request discoverLocalRequest)
			{
				return (PropSet)discoverLocalRequest.GetInterface(SBILProperty.PortalURL);
			}

			private void ProcessDeviceType(PropSet sbilInformation)
			{
				// When the type ID maps to Unknown, the type falls back to an ARP lookup of the
				// box's address and a classification of its MAC; if the lookup fails, the type
				// stays Unknown.
				_type = (Ixdarel.Type)PropertyUtils.GetPropertyValue<int>(sbilInformation, SBILProperty.DoctorSBIPIPDoctorTypeID);
				if (_type == Ixdarel.Type.Unknown)
				{
					long macAddress = FindMACAddress(IPAddress);
					if (macAddress != -1)
						_type = ConvertMACAddressToIxdarelType(macAddress);
				}
			}

			private void ProcessDeviceFlags(PropSet sbilInformation)
			{
				// All four flags come from the same flags word, and each is decided by one
				// IsFlagSet test.
				int flags = PropertyUtils.GetPropertyValue<int>(sbilInformation, SBILProperty.DoctorSBIIPDoctorFlags);
				_isStreaming      = Utils.IsFlagSet(flags, 8);
				_isUnconfigured   = Utils.IsFlagSet(flags, 1);
				_isWANEnabled     = Utils.IsFlagSet(flags, 2);
				_hasErrorLog      = Utils.IsFlagSet(flags, 4);
			}

			/// <summary>
			/// Windows IP Helper ARP query; a zero return means macAddr was filled and the call
			/// succeeded.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("iphlpapi.dll", ExactSpelling=true)]
			private static extern int SendARP(int destIp, int sourceIp, [System.Runtime.InteropServices.Out] byte[] macAddr, ref int macAddrLen);

			private static long FindMACAddress(String ipAddress)
			{
				System.Net.IPAddress addr = System.Net.IPAddress.Parse(ipAddress);
				byte [] ab = addr.GetAddressBytes();
				int ip = (ab[3] << 24) | (ab[2] << 16) | (ab[1] << 8) | ab[0];

				byte [] baMac = new byte [6];
				int len = baMac.Length;
				int ret = SendARP(ip, 0, baMac, ref len);
				if (ret == 0)
				{
					// The six bytes are packed big-endian into a 48-bit value; for example,
					// 00-11-22-33-44-55 gives 0x001122334455. Such a value is never negative, so
					// the -1 failure result cannot be mistaken for an address.
					return (  (  ((long)baMac[0]) << 40 ) | (  ((long)baMac[1]) << 32 ) | (  ((long)baMac[2]) << 24 ) |
					          (  ((long)baMac[3]) << 16 ) | (  ((long)baMac[4]) <<  8 ) | ( baMac[5] )            );
				}
				return -1;
			}

			/// <summary>
			/// The range checks run in order and the first match wins. The first and last tests
			/// compare the whole value, and the others compare only the low 24 bits. For example,
			/// 0x001234023C10 misses the first range, has lowBits 0x023C10 (just above the Classic
			/// bound 0x023BFF) and so returns Pro.
			/// </summary>
			private static Ixdarel.Type ConvertMACAddressToIxdarelType(long macAddress)
			{
				if (macAddress >= 0x13B6000000 && macAddress <= 0x13B6FFFFFF)
					return Ixdarel.Type.Projector;

				int lowBits = (int)(macAddress & 0x000000FFFFFF);
				if (0x000000000 <= lowBits && lowBits <= 0x0000023BFF)
					return Ixdarel.Type.Classic;

				if (0x0000023C00 <= lowBits && lowBits <= 0x000002FFFF)
					return Ixdarel.Type.Pro;

				if (0x0000100000 <= lowBits && lowBits <= 0x000010FFFF)
					return Ixdarel.Type.Classic15;

				if (0x0000220000 <= lowBits && lowBits <= 0x000022FFFF)
					return Ixdarel.Type.SModem;

				if (0x0000300000 <= lowBits && lowBits <= 0x000037FFFF)
					return Ixdarel.Type.AV;

				if (0x0000380000 <= lowBits && lowBits <= 0x000003FFFFF)
					return Ixdarel.Type.Tuner;

				if (0x000000760000 <= macAddress && macAddress <= 0x00000076FFFF)
					return Ixdarel.Type.DevOnly;

				return Ixdarel.Type.Unknown;
			}

			private Ixdarel.Type _type;
			private bool          _isStreaming;
			private bool          _isUnconfigured;
			private bool          _isWANEnabled;
			private bool          _hasErrorLog;
		}

		public class FindOnSRSCompletedEventArgs : OperationCompletedEventArgs
		{
			internal FindOnSRSCompletedEventArgs(SBILAsyncOperationContext findOnSRSContext) : base(findOnSRSContext)
			{
				// Only a successful context carries ResolveSRS data. The information object copies
				// the values it needs, so the raw set can be disposed right away, and any other
				// status leaves Information null.
				if (Status == CompletionStatus.Succeeded)
				{
					PropSet rawInformation = IxdarelSRSInformation.GetDataFromResolveSRSRequest(findOnSRSContext.SBILRequest);
					_info = new IxdarelSRSInformation(rawInformation);
					rawInformation.Dispose();
				}
				else
				{
					_info = null;
				}
			}

			public IxdarelSRSInformation Information { get { return _info; } }

			private IxdarelSRSInformation _info;
		}

		public class FindOnLANCompletedEventArgs : OperationCompletedEventArgs
		{
			/// <summary>
			/// A run that succeeded but returned no matching box is reported as Failed with
			/// IxdarelNotFound and a null Information, so handlers only need to check Status.
			/// </summary>
			internal FindOnLANCompletedEventArgs(SBILAsyncOperationContext findOnLANContext) : base(findOnLANContext)
			{
				if (Status == CompletionStatus.Succeeded)
				{
					// This is the finder ID that FindOnLAN passed to Start.
					String                 finderID          = (String)findOnLANContext.Arguments[0];
					PropSet                rawInformation    = IxdarelLANInformation.GetDataFromDiscoverLocalRequest(findOnLANContext.SBILRequest, finderID);
					if (rawInformation != null)
					{
						_info = new IxdarelLANInformation(rawInformation);
						rawInformation.Dispose();
					}
					else
					{
						// The run found no box with that finder ID.
						_status = CompletionStatus.Failed;
						_error  = new Error(Error.ErrorID.IxdarelNotFound);
					}
				}
				else
				{
					_info = null;
				}
			}
			public IxdarelLANInformation Information { get { return _info; } }

			private IxdarelLANInformation _info;
		}


		public class IxdarelSRSInformation : IxdarelInformation
		{
			/// <summary>
			/// Reads update count, ping period, remote viewing, pingback and timestamp fields from a
			/// ResolveSRS result. The timestamps are kept as the raw strings.
			/// </summary>
			internal IxdarelSRSInformation(PropSet findOnSRSInformation) : base(findOnSRSInformation)
			{
				_numberOfUpdates             = PropertyUtils.GetPropertyValue <int>   (findOnSRSInformation, SBILProperty.DoctorSBIUpdates);
				_pingPeriod                  = PropertyUtils.GetPropertyValue <int>   (findOnSRSInformation, SBILProperty.DoctorSBIPingPeriod);
				_isRemoteViewingEnabled      = PropertyUtils.SBILToBool(PropertyUtils.GetPropertyValue <int> (findOnSRSInformation, SBILProperty.DoctorSBIRemoteViewing));
				_isPeriodicPingBackRequired  = PropertyUtils.SBILToBool(PropertyUtils.GetPropertyValue<int>(findOnSRSInformation, SBILProperty.DoctorSBIRestored));
				_lastUpdateDateTime          = PropertyUtils.GetPropertyValue<String>(findOnSRSInformation, SBILProperty.DoctorSBILastPingReceived);
				_nextPingDateTime            = PropertyUtils.GetPropertyValue<String>(findOnSRSInformation, SBILProperty.DoctorSBINextPingEstimated);
			}

			public int    NumberOfUpdates           { get { return _numberOfUpdates; } }
			public int    PingPeriod                { get { return _pingPeriod; } }
			public bool   IsRemoteViewingEnabled    { get { return _isRemoteViewingEnabled; } }
			public bool   IsPeriodicPingBackRequired{ get { return _isPeriodicPingBackRequired; } }
			public String LastUpdateDateTime        { get { return _lastUpdateDateTime; } }
			public String NextPingDateTime          { get { return _nextPingDateTime; } }

			internal static PropSet GetDataFromResolveSRSRequest(Request resolveSRSRequest)
			{
				return (PropSet)resolveSRSRequest.Data;
			}

			private int    _numberOfUpdates;
			private int    _pingPeriod;
			private bool   _isRemoteViewingEnabled;
			private bool   _isPeriodicPingBackRequired;
			private String _lastUpdateDateTime;
			private String _nextPingDateTime;
		}

		public delegate void IxdarelDiscoveredEventHandler(IxdarelFinder sender, IxdarelLANInformation           information);
		public delegate void DiscoverOnLANCompletedEventHandler(IxdarelFinder sender, DiscoverOnLANCompletedEventArgs args);
		public delegate void FindOnLANCompletedEventHandler    (IxdarelFinder sender, FindOnLANCompletedEventArgs     args);
		public delegate void FindOnSRSCompletedEventHandler    (IxdarelFinder sender, FindOnSRSCompletedEventArgs     args);

		/// <summary>
		/// Subscriptions are stored in the event source chosen by EventID, and handlers run only
		/// through Raise in the Process methods.
		/// </summary>
		public event IxdarelDiscoveredEventHandler   IxdarelDiscovered   { add { _eventSources[(int)EventID.IxdarelDiscovered  ].AddSubscriber(value); } remove { _eventSources[(int)EventID.IxdarelDiscovered  ].RemoveSubscriber(value); } }
		public event DiscoverOnLANCompletedEventHandler DiscoverOnLANCompleted { add { _eventSources[(int)EventID.DiscoverOnLANCompleted].AddSubscriber(value); } remove { _eventSources[(int)EventID.DiscoverOnLANCompleted].RemoveSubscriber(value); } }
		public event FindOnLANCompletedEventHandler     FindOnLANCompleted     { add { _eventSources[(int)EventID.FindOnLANCompleted    ].AddSubscriber(value); } remove { _eventSources[(int)EventID.FindOnLANCompleted    ].RemoveSubscriber(value); } }
		public event FindOnSRSCompletedEventHandler     FindOnSRSCompleted     { add { _eventSources[(int)EventID.FindOnSRSCompleted    ].AddSubscriber(value); } remove { _eventSources[(int)EventID.FindOnSRSCompleted    ].RemoveSubscriber(value); } }

		/// <summary>
		/// _operationDescriptors is static, so it is already initialised when it is passed to the
		/// base constructor. ForceFakeFindOnLAN is called before _eventSources exists and before
		/// the progress and completion handlers are attached.
		/// </summary>
		internal IxdarelFinder(ObroTra core) : base(new SBILResourceUser(core.Implementation, _operationDescriptors))
		{
			ForceFakeFindOnLAN();
			_eventSources = new EventSourceSet(typeof(EventID));
			Implementation.AsyncOperations.OperationInProgress += OnOperationInProgress;
			Implementation.AsyncOperations.OperationCompleted  += OnOperationCompleted;
		}

		/// <summary>
		/// Each run gets a fresh list as UserData. Progress callbacks append every box found to it
		/// before raising IxdarelDiscovered.
		/// </summary>
		public bool DiscoverOnLAN()
		{
			lock (SyncRoot) {
				SBILAsyncOperation discoverOnLAN = Implementation.AsyncOperations[(int)OperationID.DiscoverOnLAN];
				List<IxdarelLANInformation> ixdarelInformationList = new List<IxdarelLANInformation>();
				// The list becomes context.UserData for the progress callbacks. The timeout is
				// read once here, so a later change to DiscoverOnLANTimeout does not affect a run
				// already started. The result of Start is returned to the caller unchanged.
				return discoverOnLAN.Start(ixdarelInformationList, null, _discoverOnLANTimeout.Value);
			}
		}

		public bool FindOnLAN(String finderId)
		{
			lock (SyncRoot) {
				SBILAsyncOperation findOnLAN = Implementation.AsyncOperations[(int)OperationID.FindOnLAN];
				// The finder ID becomes Arguments[0] of the context, which
				// FindOnLANCompletedEventArgs reads back to pick the matching box.
				return findOnLAN.Start(null, finderId, _findOnLANTimeout.Value);
			}
		}

		public bool FindOnSRS(String finderId)
		{
			lock (SyncRoot) {
				SBILAsyncOperation findOnSRS = Implementation.AsyncOperations[(int)OperationID.FindOnSRS];
				// No user data is needed, because the ResolveSRS result is read from the request's
				// Data at completion.
				return findOnSRS.Start(null, finderId, _findOnSRSTimeout.Value);
			}
		}

		public String SRSAddress
		{
			// Both SRS properties read and write settings on the SBIL core itself, under SyncRoot
			// like the Start calls.
			get { lock (SyncRoot) return PropertyUtils.GetPropertyString(SBILCore, SBILProperty.PortalURL); }
			set { lock (SyncRoot)        PropertyUtils.SetPropertyValue <String>(SBILCore, SBILProperty.PortalURL, value); }
		}

		public int SRSPort
		{
			get { lock (SyncRoot) return PropertyUtils.GetPropertyValue<int>(SBILCore, SBILProperty.PortalPort); }
			set { lock (SyncRoot)        PropertyUtils.SetPropertyValue <int> (SBILCore, SBILProperty.PortalPort, value); }
		}

		public int FindOnSRSTimeout
		{
			get { return _findOnSRSTimeout.Value; }
			// Only DefaultValue is remapped; any other value, including zero or a negative number,
			// is stored as given. The getters read the thread-safe holder without taking SyncRoot.
			set { if (value == DefaultValue) value = DefaultFindOnSRSTimeout; _findOnSRSTimeout.Value = value; }
		}

		public int DiscoverOnLANTimeout
		{
			get { return _discoverOnLANTimeout.Value; }
			set { if (value == DefaultValue) value = DefaultDiscoverOnLANTimeout; _discoverOnLANTimeout.Value = value; }
		}

		public int FindOnLANTimeout
		{
			get { return _findOnLANTimeout.Value; }
			set { if (value == DefaultValue) value = DefaultFindOnLANTimeout; _findOnLANTimeout.Value = value; }
		}

		private void ForceFakeFindOnLAN()
		{
			// Starts a FindOnLAN with no finder ID and a zero timeout, then cancels it at once.
			// The cast throws InvalidCastException if this operation is not cancellable.
			SBILAsyncOperation findOnLAN = Implementation.AsyncOperations[(int)OperationID.FindOnLAN];
			findOnLAN.Start(null, null/*finderId*/, 0/*timeout*/);
			((SBILCancellableAsyncOperation)findOnLAN).Cancel();
		}

		private void OnOperationInProgress(SBILAsyncOperationSet sender, int operationID, SBILAsyncOperationContext context)
		{
			// Only discovery handles progress here. FindOnLAN progress is ignored because its
			// results are searched at completion.
			if (operationID == (int)OperationID.DiscoverOnLAN)
				ProcessDiscoverOnLANProgress(context);
		}
		private void OnOperationCompleted(SBILAsyncOperationSet sender, int operationID, SBILAsyncOperationContext context)
		{
			switch ((OperationID)operationID)
			{
				case OperationID.DiscoverOnLAN:
					ProcessDiscoverOnLANCompleted(context);
					break;
				case OperationID.FindOnLAN:
					ProcessFindOnLANCompleted(context);
					break;
				// FindOnSRS and any id not listed above end up here.
				default:
					ProcessFindOnSrsCompleted(context);
					break;
			}
		}

		private void ProcessDiscoverOnLANProgress(SBILAsyncOperationContext context)
		{
			Request discoverOnLANRequest = context.SBILRequest;

			// Drains every result available at this callback. The using block disposes each set
			// after its values are copied, including when the loop breaks on null. Each box is
			// added to the run's list before IxdarelDiscovered fires, so handlers already see it
			// in the list.
			while (true)
			{
				using (PropSet ixdarelInfo = IxdarelLANInformation.GetDataFromDiscoverLocalRequest(discoverOnLANRequest))
				{
					if (ixdarelInfo == null)
						break;

					IxdarelLANInformation information = new IxdarelLANInformation(ixdarelInfo);
					List<IxdarelLANInformation> ixdarelInformationList = (List<IxdarelLANInformation>)context.UserData;
					ixdarelInformationList.Add(information);

					_eventSources[(int)EventID.IxdarelDiscovered].Raise(this, information);
				}
			}
		}

		private void ProcessDiscoverOnLANCompleted(SBILAsyncOperationContext context)
		{
			// Each completion maps the context to its own args type, which fixes Status, and then
			// raises the matching event once.
			DiscoverOnLANCompletedEventArgs args = new DiscoverOnLANCompletedEventArgs(context);
			_eventSources[(int)EventID.DiscoverOnLANCompleted].Raise(this, args);
		}

		private void ProcessFindOnLANCompleted(SBILAsyncOperationContext context)
		{
			FindOnLANCompletedEventArgs args = new FindOnLANCompletedEventArgs(context);
			_eventSources[(int)EventID.FindOnLANCompleted].Raise(this, args);
		}

		private void ProcessFindOnSrsCompleted(SBILAsyncOperationContext context)
		{
			FindOnSRSCompletedEventArgs args = new FindOnSRSCompletedEventArgs(context);
			_eventSources[(int)EventID.FindOnSRSCompleted].Raise(this, args);
		}

		/// <summary>
		/// Casts the implementation's resource to the core type that holds the SRS portal
		/// properties.
		/// </summary>
		private SMBridge.SBILBridge.Core SBILCore { get { return (SMBridge.SBILBridge.Core)Implementation.SBILResource; } }

		/// <summary>
		/// DiscoverOnLAN and FindOnLAN both issue a DiscoverLocal request; they differ in whether
		/// the results are streamed during progress or searched at completion.
		/// </summary>
		private static readonly SBILAsyncOperationDescriptor[] _operationDescriptors =
		{
			new SBILAsyncOperationDescriptor((int)OperationID.DiscoverOnLAN, "DiscoverLocal", true),
			new SBILAsyncOperationDescriptor((int)OperationID.FindOnLAN, "DiscoverLocal", true),
			new SBILAsyncOperationDescriptor((int)OperationID.FindOnSRS, "ResolveSRS", true)
		};

		/// <summary>
		/// Timeouts for each operation, read at every Start and changeable from any thread through
		/// the timeout properties.
		/// </summary>
		private ThreadSafeInt      _discoverOnLANTimeout = new ThreadSafeInt(DefaultDiscoverOnLANTimeout);
		private ThreadSafeInt      _findOnLANTimeout     = new ThreadSafeInt(DefaultFindOnLANTimeout);
		private ThreadSafeInt      _findOnSRSTimeout     = new ThreadSafeInt(DefaultFindOnSRSTimeout);
		private EventSourceSet     _eventSources;
	}
}
