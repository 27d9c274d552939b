/*
 * Defines the event arguments and the two download events of the bridge, plus its dispose path.
 * Native status reports become RCDownloaderEventArgs, which are raised through
 * RemoteDownloadProgress and, for final statuses, also through RemoteDownloadFinished. Handlers
 * get the status, the extra info and the requester object. Dispose and the finalizer both end in
 * ReleaseNativeResources, so native memory is freed whether or not the caller disposes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RCDownloader
{
	[ComVisible(false)]
	public class RCDownloaderEventArgs : EventArgs
	{
		private int m_eStatus;
		private int m_iAdditionalInfo;
		private object m_SourceObj;

		public RCDownloaderEventArgs(int eStatus, uint iAdditionalInfo, object obj)
		{
			m_eStatus = eStatus;
			// The uint is cast to int, so unless the build checks arithmetic, values above
			// int.MaxValue come out negative; for example 0xFFFFFFFF becomes -1.
			m_iAdditionalInfo = (int)iAdditionalInfo;
			m_SourceObj = obj;
		}

		public int Status
		{
			get { return m_eStatus; }
		}

		public int AdditionalInfo
		{
			get { return m_iAdditionalInfo; }
		}

		public object SourceObj
		{
			get { return m_SourceObj; }
		}
	}

	public unsafe partial class RCDownloaderBridge : IDisposable
	{
		[ComVisible(false)]
		public delegate void DownloadEventHandler(RCDownloaderEventArgs eventArgs);

		[ComVisible(false)]
		private delegate void dManagedNotify(IRCDownloadNotifier.RCStatus status, uint nAdditionalInfo);

		/// <summary>
		/// Backing delegate for the event; it is null while no handler is attached.
		/// </summary>
		private DownloadEventHandler RemoteDownloadProgressEvent;

		public event DownloadEventHandler RemoteDownloadProgress
		{
			// Synchronized locks on this instance, so two threads adding or removing at once
			// cannot lose a handler in the read, combine and write sequence.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				RemoteDownloadProgressEvent = (DownloadEventHandler)Delegate.Combine(RemoteDownloadProgressEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				RemoteDownloadProgressEvent = (DownloadEventHandler)Delegate.Remove(RemoteDownloadProgressEvent, value);
			}
		}

		protected void raise_RemoteDownloadProgress(RCDownloaderEventArgs eventArgs)
		{
			// The field is read once, so a concurrent remove cannot null it between the check and
			// the call.
			RemoteDownloadProgressEvent?.Invoke(eventArgs);
		}

		private DownloadEventHandler RemoteDownloadFinishedEvent;

		public event DownloadEventHandler RemoteDownloadFinished
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				RemoteDownloadFinishedEvent = (DownloadEventHandler)Delegate.Combine(RemoteDownloadFinishedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				RemoteDownloadFinishedEvent = (DownloadEventHandler)Delegate.Remove(RemoteDownloadFinishedEvent, value);
			}
		}

		protected void raise_RemoteDownloadFinished(RCDownloaderEventArgs eventArgs)
		{
			RemoteDownloadFinishedEvent?.Invoke(eventArgs);
		}

		private RCInitParams* m_pRCInitParams;
		private IRCDownloader.RCInfo* m_pRcInfo;
		private dManagedNotify m_delegateManagedNotify;
		private RCNotifier* m_pRCNotifier;
		/// <summary>
		/// GCHandle.Alloc with no type gives a normal handle, which keeps the delegate reachable so
		/// its native function pointer stays valid.
		/// </summary>
		private GCHandle m_PinnedHandle;
		private boost.SharedRCDownloader* m_spRCDownloader;
		/// <summary>
		/// The requester of the current download, copied into every event args.
		/// </summary>
		private object m_SourceObj;

		private void OnDispose()
		{
			ReleaseNativeResources();
		}

		/// <summary>
		/// Both branches release the native resources; disposing only decides whether that goes
		/// through OnDispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				ReleaseNativeResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// SuppressFinalize skips the finalizer; a second release would be harmless anyway
			// because ReleaseNativeResources nulls each pointer it frees.
			GC.SuppressFinalize(this);
		}

		~RCDownloaderBridge()
		{
			Dispose(false);
		}
	}
}
