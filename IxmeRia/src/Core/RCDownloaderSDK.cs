/*
 * Wraps an RCDownloaderBridge so the core and COM clients can configure and run a remote-control
 * download. Each public method forwards to the bridge and turns any exception into a logged
 * warning plus a failure value instead of propagating it. The bridge's finished and progress
 * events are rebuilt as RCDownloaderEventArgsSDK and raised through two delegate fields, which the
 * core (hooked in the constructor under the context lock) and outside subscribers share. Disposal
 * detaches the core and the bridge handlers before dropping the bridge.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using log4net;

using IxmeRia.Utils;
using IxmeRia.Contexts;
using IxmeRia.COM;
using IxmeRia.Common;

namespace IxmeRia.Core
{
	/// <summary>
	/// This class handles RC download.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IRCDownloaderSDK)), ComSourceInterfaces(typeof(IRCDownloaderEventsSDK))]
	[Guid("A29118E5-E1B0-4fe3-82F1-F4557421607B")]
	public class RCDownloaderSDK : BaseCoreAwareObject<CoreObjectContext>, IRCDownloaderSDK
	{
		#region Variable Definition

		private static readonly ILog log = SMLog.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		[ComVisible(false)]
		public delegate void DownloadEventHandlerSDK( object sender, RCDownloaderEventArgsSDK eventArgs );

		/// <summary>
		/// Backing delegates shared by the public event accessors and by SubscribeCore, so the core
		/// and outside handlers sit in the same invocation list.
		/// </summary>
		private DownloadEventHandlerSDK _DownloadProgressEventSDK;
		private DownloadEventHandlerSDK _DownloadFinishedEventSDK;

		/// <summary>
		/// Numbered implicitly from 0 in declaration order; GetStatus and the finished log cast the
		/// bridge's int status straight to this, so reordering changes the meaning of every value.
		/// </summary>
		public enum RCStatus
		{
			Start = 0,
			UpdateCheck,
			Downloading,
			Downloaded,
			NoUpdateAvailable,
			Error,
			Aborted,
		};

		/// <summary>
		/// Also numbered implicitly from 0; StartDownload returns the bridge's raw int and Cancel
		/// casts it, so Success must stay 0 and Error 1.
		/// </summary>
		public enum ErrorCode
		{
			Success = 0,
			Error,
			ErrRequestInProgress,
			InvalidParamters,
			Aborted,
		};

		/// <summary>
		/// PopulateProxyInfo takes the proxy type as a plain int and passes it to the bridge
		/// unchanged; these names correspond to 0 through 3 in order.
		/// </summary>
		public enum ProxyType
		{
			None,
			Http,
			Sock,
			Sock5,
		};

		private RCDownloader.RCDownloaderBridge m_RCDownloaderBridge = null;

		#endregion

		#region Construction


		public RCDownloaderSDK( CoreObjectContext context )
			: base( context )
		{
			// An exception anywhere here is only logged, so the object can exist with a null
			// bridge; every later method then throws inside its own try and returns its failure
			// value.
			try
			{
				// Create the RCLoader Bridge instance
				m_RCDownloaderBridge = new RCDownloader.RCDownloaderBridge();

				// subscribe to the RC download events
				m_RCDownloaderBridge.RemoteDownloadFinished		+= new RCDownloader.RCDownloaderBridge.DownloadEventHandler(OnRemoteDownloadFinished);
				m_RCDownloaderBridge.RemoteDownloadProgress		+= new RCDownloader.RCDownloaderBridge.DownloadEventHandler(OnRemoteDownloadProgress);
				
				// Subscribe the core in this RCLoader instance
				SubscribeCore();

				DiagnosticUtils.LogDebug(log, "RCDownloaderSDK constructed.");
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Like the other Populate and Add methods below, the bridge's result is returned as is and
		/// any exception becomes false after a logged warning.
		/// </summary>
		public bool PopulateRCParamsStrings(string strRemoteControlURL, string strLogFileLocation)
		{
			try
			{
				return m_RCDownloaderBridge.PopulateRCParamsStrings(strRemoteControlURL, strLogFileLocation);
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
				return false;
			}
		}

		public bool PopulateRCInfo(string strCurrentIRCode, string strDownloadLocation, string strDevType, string strManufacturer, string strRemoteControlFolder, bool bIgnoreVersion)
		{
			try
			{
				return m_RCDownloaderBridge.PopulateRCInfo(strCurrentIRCode, strDownloadLocation, strDevType, strManufacturer, strRemoteControlFolder, bIgnoreVersion);                
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
				return false;
			}
		}

		public bool AddOneRemoteToRCInfo(string strCurrentRemoteName, string strCurrentVersion)
		{
			try
			{
				return m_RCDownloaderBridge.AddOneRemoteToRCInfo(strCurrentRemoteName, strCurrentVersion);                
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
				return false;
			}
		}

		public bool PopulateProxyInfo(string strUserName, string strPassword, string strProxyAddress, int iProxyPort, int iProxyType)
		{
			try
			{
                return m_RCDownloaderBridge.PopulateProxyInfo(strUserName, strPassword, strProxyAddress, iProxyPort, iProxyType);                       
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
				return false;
			}
		}

		/// <summary>
		/// The bridge's int is returned unchanged and only cast to ErrorCode for the log text; on
		/// an exception the caller gets (int)ErrorCode.Error, which is 1.
		/// </summary>
		public int StartDownload(object oRequestor)
		{
			try
			{
				int ret = m_RCDownloaderBridge.StartDownload(oRequestor);
				DiagnosticUtils.LogDebug(log, "RC download started: " + (ErrorCode)ret);
				return ret;
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
				return (int)ErrorCode.Error;
			}
		}

		public ErrorCode Cancel()
		{
			try
			{
				return (ErrorCode)m_RCDownloaderBridge.Cancel();
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
				return ErrorCode.Error;
			}
		}

		public RCStatus GetStatus()
		{
			try
			{
				return (RCStatus)m_RCDownloaderBridge.GetStatus();
			}
			catch ( Exception ex )
			{
				DiagnosticUtils.LogExceptionWarn(log, ex, MethodBase.GetCurrentMethod().Name);
				return RCStatus.Error;
			}
		}

		/// <summary>
		/// Runs under Context.SyncRoot so the core lookup and the delegate updates cannot
		/// interleave with UnsubscribeCore; the same core.OnEvent handler goes on both events, and
		/// with no core nothing is attached.
		/// </summary>
		private void SubscribeCore()
		{
			lock (Context.SyncRoot)
			{
				ObroTra core = InnerCore;
				if (core != null)
				{
					_DownloadFinishedEventSDK		+= new DownloadEventHandlerSDK(core.OnEvent);
					_DownloadProgressEventSDK		+= new DownloadEventHandlerSDK(core.OnEvent);
				}
			}
		}

		private void UnsubscribeCore()
		{
			lock (Context.SyncRoot)
			{
				ObroTra core = InnerCore;
				if (core != null)
				{
					// Removal with a fresh delegate works because delegates compare equal when
					// their target and method match.
					_DownloadFinishedEventSDK	-= new DownloadEventHandlerSDK(core.OnEvent);
					_DownloadProgressEventSDK	-= new DownloadEventHandlerSDK(core.OnEvent);
				}
			}
		}

		#region IDisposable Members

		/// <summary>
		/// The core is unsubscribed and the bridge handlers detached (where the constructor created
		/// the bridge) before the bridge reference is dropped.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			UnsubscribeCore();

			if (m_RCDownloaderBridge != null)
			{
				m_RCDownloaderBridge.RemoteDownloadFinished		-= new RCDownloader.RCDownloaderBridge.DownloadEventHandler(OnRemoteDownloadFinished);
				m_RCDownloaderBridge.RemoteDownloadProgress		-= new RCDownloader.RCDownloaderBridge.DownloadEventHandler(OnRemoteDownloadProgress);
			}

			m_RCDownloaderBridge = null;

			base.DisposeManagedResources();
		}

		#endregion

		/// <summary>
		/// Raises to whoever is subscribed, if anyone; the event carries the bridge's source object
		/// as sender, not this instance.
		/// </summary>
		private void OnRemoteDownloadFinished(RCDownloader.RCDownloaderEventArgs evtArgs)
		{
			RCDownloaderEventArgsSDK eventArgsSDK = new RCDownloaderEventArgsSDK(IxdarelEventId.RemoteDownloadFinsihed,
				evtArgs.Status, evtArgs.AdditionalInfo, evtArgs.SourceObj);

			// The null-conditional call reads the delegate once, so a handler removed on another
			// thread between the check and the call cannot cause a null invocation.
			_DownloadFinishedEventSDK?.Invoke(eventArgsSDK.SourceObj, eventArgsSDK);

			DiagnosticUtils.LogDebug(log, "RC download completed: " + (RCStatus)evtArgs.Status);
		}

		private void OnRemoteDownloadProgress(RCDownloader.RCDownloaderEventArgs evtArgs)
		{
			RCDownloaderEventArgsSDK eventArgsSDK = new RCDownloaderEventArgsSDK(IxdarelEventId.RemoteDownloadProgress,
				evtArgs.Status, evtArgs.AdditionalInfo, evtArgs.SourceObj);

			_DownloadProgressEventSDK?.Invoke(eventArgsSDK.SourceObj, eventArgsSDK);
		}		
		#endregion

		#region Event Definitions

		/// <summary>
		/// Both accessors edit the same field SubscribeCore uses, so a client removing its handler
		/// leaves the core's handler in place.
		/// </summary>
		public event DownloadEventHandlerSDK RemoteDownloadProgress
		{
			add { _DownloadProgressEventSDK += value; }
			remove { _DownloadProgressEventSDK -= value; }
		}

		public event DownloadEventHandlerSDK RemoteDownloadFinsihed
		{
			add { _DownloadFinishedEventSDK += value; }
			remove { _DownloadFinishedEventSDK -= value; }
		}

		#endregion

	}

}
