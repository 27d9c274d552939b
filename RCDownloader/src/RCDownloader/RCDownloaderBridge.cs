/*
 * Wraps a native remote-control downloader for managed callers. The constructor allocates native
 * parameter blocks, a notifier and the downloader. The Populate and Add methods copy managed
 * strings into those blocks, which should therefore be filled before StartDownload hands the
 * blocks and the notifier to the native downloader. Native status reports come back through
 * RCDownloadNotify, which turns them into events. Cancel and GetStatus forward to the downloader,
 * and ReleaseNativeResources frees everything in a set order.
 */
using System.Runtime.InteropServices;
using msclr.interop;

namespace RCDownloader
{
	public partial class RCDownloaderBridge
	{
		/// <summary>
		/// Creates the native init params, RC info, notifier and downloader. The notifier calls
		/// back into RCDownloadNotify through m_delegateManagedNotify, which m_PinnedHandle keeps
		/// alive for as long as native code holds its function pointer.
		/// </summary>
		public unsafe RCDownloaderBridge()
		{
			m_pRCInitParams = NativeModule.New<RCInitParams>();
			m_pRcInfo = NativeModule.New<IRCDownloader.RCInfo>();
			m_delegateManagedNotify = new dManagedNotify(RCDownloadNotify);
			m_PinnedHandle = GCHandle.Alloc(m_delegateManagedNotify);
			// The function pointer is valid only while the delegate is alive, which is why the
			// handle is allocated on the line before.
			m_pRCNotifier = RCNotifier.New(Marshal.GetFunctionPointerForDelegate(m_delegateManagedNotify));
			m_spRCDownloader = boost.SharedRCDownloader.New();
		}

		public unsafe bool PopulateRCParamsStrings(string strRemoteControlURL, string strLogFileLocation)
		{
			// The marshalled copies are freed when this using block ends, so the native strings
			// must not keep these pointers.
			using (marshal_context context = new marshal_context())
			{
				NativeModule.AssignString(&m_pRCInitParams->strRemoteControlURL, context.MarshalString(strRemoteControlURL));
				NativeModule.AssignString(&m_pRCInitParams->strLogFileLocation, context.MarshalString(strLogFileLocation));
			}
			// This always returns true; a marshalling failure surfaces as an exception instead.
			return true;
		}

		public unsafe bool PopulateRCInfo(string strCurrentIRCode, string strDownloadLocation, string strDevType, string strManufacturer, string strRemoteControlFolder, bool bIgnoreVersion)
		{
			using (marshal_context context = new marshal_context())
			{
				NativeModule.AssignString(&m_pRcInfo->strCurrentIRCode, context.MarshalString(strCurrentIRCode));
				NativeModule.AssignString(&m_pRcInfo->strDownloadLocation, context.MarshalString(strDownloadLocation));
				NativeModule.AssignString(&m_pRcInfo->strDevType, context.MarshalString(strDevType));
				NativeModule.AssignString(&m_pRcInfo->strManufacturer, context.MarshalString(strManufacturer));
				NativeModule.AssignString(&m_pRcInfo->strRemoteControlFolder, context.MarshalString(strRemoteControlFolder));
			}
			// The native flag is an int that holds 1 or 0.
			m_pRcInfo->bIgnoreVersion = bIgnoreVersion ? 1 : 0;
			return true;
		}

		public unsafe bool AddOneRemoteToRCInfo(string strCurrentRemoteName, string strCurrentVersion)
		{
			using (marshal_context context = new marshal_context())
			{
				// Call this once per remote. Both strings are freed right after the call, as in
				// the Populate methods.
				m_pRcInfo->AddRemote(context.MarshalString(strCurrentRemoteName), context.MarshalString(strCurrentVersion));
			}
			return true;
		}

		public unsafe bool PopulateProxyInfo(string strUserName, string strPassword, string strProxyAddress, int iProxyPort, int iProxyType)
		{
			using (marshal_context context = new marshal_context())
			{
				NativeModule.AssignString(&m_pRCInitParams->strProxyUserName, context.MarshalString(strUserName));
				NativeModule.AssignString(&m_pRCInitParams->strProxyPassword, context.MarshalString(strPassword));
				NativeModule.AssignString(&m_pRCInitParams->strProxyAddress, context.MarshalString(strProxyAddress));
			}
			// Port and proxy type are copied as given, with no range check.
			m_pRCInitParams->iProxyPort = iProxyPort;
			m_pRCInitParams->iProxyType = iProxyType;
			return true;
		}

		/// <summary>
		/// The download's events carry oRequestor as their source object. A start the downloader
		/// refuses leaves the running download's requestor in place.
		/// </summary>
		public unsafe int StartDownload(object oRequestor)
		{
			object previousSourceObj = m_SourceObj;
			m_SourceObj = oRequestor;
			// Get dereferences the shared pointer, which is null after ReleaseNativeResources, so
			// this call and Cancel and GetStatus need an undisposed bridge.
			int result = m_spRCDownloader->Get().StartDownload(m_pRCInitParams, m_pRcInfo, m_pRCNotifier);
			if (result != IRCDownloader.SUCCESS)
			{
				m_SourceObj = previousSourceObj;
			}
			return result;
		}

		public unsafe int Cancel()
		{
			// The native return codes are passed back unchanged.
			return m_spRCDownloader->Get().Cancel();
		}

		public unsafe int GetStatus()
		{
			return m_spRCDownloader->Get().GetStatus();
		}

		/// <summary>
		/// Frees each native part once: the downloader first, which stops a download that runs,
		/// so nothing calls the notifier after it is gone.
		/// </summary>
		private unsafe void ReleaseNativeResources()
		{
			if (m_spRCDownloader != null)
			{
				boost.SharedRCDownloader.Delete(m_spRCDownloader);
				m_spRCDownloader = null;
			}
			if (m_pRCNotifier != null)
			{
				NativeModule.DeleteArray(m_pRCNotifier);
				m_pRCNotifier = null;
			}
			// The handle is freed only after the notifier is deleted, so the delegate outlives
			// anything that could call it. IsAllocated is false after Free, so a repeated release
			// skips this step.
			if (m_PinnedHandle.IsAllocated)
			{
				m_PinnedHandle.Free();
			}
			// The parameter blocks are freed last, after the downloader that received them.
			if (m_pRcInfo != null)
			{
				IRCDownloader.RCInfo.Delete(m_pRcInfo);
				m_pRcInfo = null;
			}
			if (m_pRCInitParams != null)
			{
				RCInitParams.Delete(m_pRCInitParams);
				m_pRCInitParams = null;
			}
		}

		private void RCDownloadNotify(IRCDownloadNotifier.RCStatus status, uint nAdditionalInfo)
		{
			// m_SourceObj is read when the callback runs, so events carry the requester of the
			// latest accepted start.
			RCDownloaderEventArgs callbackArgs = new RCDownloaderEventArgs((int)status, nAdditionalInfo, m_SourceObj);

			// Progress is raised for every status and before Finished, so a handler on both events
			// sees a final status twice, first as progress.
			raise_RemoteDownloadProgress(callbackArgs);

			// Only these four statuses also raise Finished; any other status raises just the
			// progress event.
			switch (status)
			{
			case IRCDownloadNotifier.RCStatus.FAILED:     /* fall through */
			case IRCDownloadNotifier.RCStatus.STOPPED:    /* fall through */
			case IRCDownloadNotifier.RCStatus.COMPLETED:  /* fall through */
			case IRCDownloadNotifier.RCStatus.FRAMEWORK_FAILED:
				raise_RemoteDownloadFinished(callbackArgs);
				break;

			default:
				break;
			}
		}
	}
}
