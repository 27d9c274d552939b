namespace RCDownloader
{
	public partial class RCDownloaderBridge
	{
		/// <summary>
		/// Runs on each native status callback. Every status is raised as progress first; the four
		/// terminal statuses then also raise the finished event with the same args.
		/// </summary>
		private void RCDownloadNotify(IRCDownloadNotifier.RCStatus status, uint nAdditionalInfo)
		{
			RCDownloaderEventArgs callbackArgs = new RCDownloaderEventArgs((int)status, nAdditionalInfo, m_SourceObj);

			raise_RemoteDownloadProgress(callbackArgs);

			switch (status)
			{
			case IRCDownloadNotifier.RCStatus.FAILED:     /* fall through */
			case IRCDownloadNotifier.RCStatus.STOPPED:    /* fall through */
			case IRCDownloadNotifier.RCStatus.COMPLETED:  /* fall through */
			case IRCDownloadNotifier.RCStatus.FRAMEWORK_FAILED:
				// Handlers always see the progress event for a terminal status before this one.
				raise_RemoteDownloadFinsihed(callbackArgs);
				break;

			default:
				break;
			}
		}
	}
}
