/*
 * Stand-in for the native RC downloader that the mixed-mode RCDownloader assembly linked in: the
 * init params, RC info, notifier and downloader that RCDownloaderBridge drives, in unmanaged
 * memory as the native ones were. Strings are NUL-terminated UTF-16 copies owned by the structure
 * that holds them.
 *
 * What it downloads: for each remote added to the RC info, the remote-control URL (file:// or
 * http://, through the proxy when one is given; every proxy type is spoken to as an HTTP proxy)
 * holds NAME.ver, the remote's newest version as text, and NAME.rc, its code file. Versions are
 * dotted numbers, compared part by part; an empty current version is older than any. A remote
 * whose NAME.ver is not newer than the version given for it is skipped (NO_UPDATE) unless
 * bIgnoreVersion is set; for the others NAME.rc is written to
 * <download location>/<remote-control folder>/NAME.rc. The log file location is the path of the
 * log file, which the download appends to.
 *
 * It notifies START, then per remote DOWNLOADING or NO_UPDATE with the percent of remotes done,
 * then one terminal status: COMPLETED, STOPPED (cancelled), FAILED (a file could not be fetched)
 * or FRAMEWORK_FAILED (anything else, such as a folder that cannot be written).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

internal static unsafe class NativeModule
{
	/// <summary>
	/// new T(), zero-filled.
	/// </summary>
	internal static T* New<T>() where T : unmanaged
	{
		T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
		*p = default(T);
		return p;
	}

	/// <summary>
	/// delete[]
	/// </summary>
	internal static void DeleteArray(void* p)
	{
		if (p != null)
			Marshal.FreeHGlobal((IntPtr)p);
	}

	/// <summary>
	/// Stores a copy of the string in *to, freeing the copy it held.
	/// </summary>
	internal static void AssignString(char** to, char* from)
	{
		DeleteArray(*to);
		*to = (from == null) ? null : (char*)Marshal.StringToHGlobalUni(new string(from));
	}

	internal static string ToManaged(char* s)
	{
		return (s == null) ? null : new string(s);
	}
}

internal unsafe struct RCInitParams
{
	public char* strRemoteControlURL;
	public char* strLogFileLocation;
	public char* strProxyUserName;
	public char* strProxyPassword;
	public char* strProxyAddress;
	public int iProxyPort;
	public int iProxyType;

	internal static void Delete(RCInitParams* p)
	{
		NativeModule.DeleteArray(p->strRemoteControlURL);
		NativeModule.DeleteArray(p->strLogFileLocation);
		NativeModule.DeleteArray(p->strProxyUserName);
		NativeModule.DeleteArray(p->strProxyPassword);
		NativeModule.DeleteArray(p->strProxyAddress);
		NativeModule.DeleteArray(p);
	}
}

internal class IRCDownloadNotifier
{
	/// <summary>
	/// Numbered as RCDownloaderSDK.RCStatus, where the meanings match.
	/// </summary>
	internal enum RCStatus
	{
		START = 0,
		DOWNLOADING = 2,
		COMPLETED = 3,
		NO_UPDATE = 4,
		FAILED = 5,
		STOPPED = 6,
		FRAMEWORK_FAILED = 7,
	}
}

/// <summary>
/// Calls back into the bridge through the function pointer it was given.
/// </summary>
internal unsafe struct RCNotifier
{
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void NotifyFunction(IRCDownloadNotifier.RCStatus status, uint nAdditionalInfo);

	private IntPtr m_pfnNotify;

	internal static RCNotifier* New(IntPtr pfnNotify)
	{
		RCNotifier* p = NativeModule.New<RCNotifier>();
		p->m_pfnNotify = pfnNotify;
		return p;
	}

	/// <summary>
	/// Called as a plain Delegate: Mono gives back the bridge's own delegate for its pointer.
	/// </summary>
	internal void Notify(IRCDownloadNotifier.RCStatus status, uint nAdditionalInfo)
	{
		Marshal.GetDelegateForFunctionPointer(m_pfnNotify, typeof(NotifyFunction)).DynamicInvoke(status, nAdditionalInfo);
	}
}

internal unsafe class IRCDownloader
{
	/// <summary>
	/// Numbered as RCDownloaderSDK.ErrorCode.
	/// </summary>
	internal const int SUCCESS = 0;
	internal const int ERROR = 1;
	internal const int REQUEST_IN_PROGRESS = 2;
	internal const int INVALID_PARAMETERS = 3;

	internal struct Remote
	{
		public char* strName;
		public char* strVersion;
	}

	internal struct RCInfo
	{
		public char* strCurrentIRCode;
		public char* strDownloadLocation;
		public char* strDevType;
		public char* strManufacturer;
		public char* strRemoteControlFolder;
		public int bIgnoreVersion;
		public Remote* pRemotes;
		public int nRemotes;

		internal void AddRemote(char* name, char* version)
		{
			Remote* remotes = (Remote*)Marshal.AllocHGlobal(sizeof(Remote) * (nRemotes + 1));
			for (int i = 0; i < nRemotes; i++)
				remotes[i] = pRemotes[i];
			remotes[nRemotes] = default(Remote);
			NativeModule.AssignString(&remotes[nRemotes].strName, name);
			NativeModule.AssignString(&remotes[nRemotes].strVersion, version);
			NativeModule.DeleteArray(pRemotes);
			pRemotes = remotes;
			nRemotes++;
		}

		internal static void Delete(RCInfo* p)
		{
			NativeModule.DeleteArray(p->strCurrentIRCode);
			NativeModule.DeleteArray(p->strDownloadLocation);
			NativeModule.DeleteArray(p->strDevType);
			NativeModule.DeleteArray(p->strManufacturer);
			NativeModule.DeleteArray(p->strRemoteControlFolder);
			for (int i = 0; i < p->nRemotes; i++)
			{
				NativeModule.DeleteArray(p->pRemotes[i].strName);
				NativeModule.DeleteArray(p->pRemotes[i].strVersion);
			}
			NativeModule.DeleteArray(p->pRemotes);
			NativeModule.DeleteArray(p);
		}
	}

	/// <summary>
	/// What one download works from, copied when it starts.
	/// </summary>
	private class Job
	{
		internal Uri BaseUri;
		internal string LogFile, RemoteControlFolder, Device;
		internal bool IgnoreVersion;
		internal IWebProxy Proxy;
		internal List<KeyValuePair<string, string>> Remotes = new List<KeyValuePair<string, string>>();
	}

	private readonly object m_lock = new object();
	private RCNotifier* m_pNotifier;
	private Thread m_worker;
	private bool m_bRunning;
	private volatile bool m_bCancelled;
	private WebRequest m_currentRequest;
	private volatile int m_status = (int)IRCDownloadNotifier.RCStatus.START;

	internal int StartDownload(RCInitParams* pInitParams, RCInfo* pRcInfo, RCNotifier* pNotifier)
	{
		lock (m_lock)
		{
			if (m_bRunning)
				return REQUEST_IN_PROGRESS;
			if (pInitParams->strRemoteControlURL == null || pRcInfo->strDownloadLocation == null)
				return INVALID_PARAMETERS;

			string url = NativeModule.ToManaged(pInitParams->strRemoteControlURL);
			Job job = new Job();
			job.BaseUri = new Uri(url.EndsWith("/") ? url : url + "/");
			job.LogFile = NativeModule.ToManaged(pInitParams->strLogFileLocation);
			job.RemoteControlFolder = Path.Combine(NativeModule.ToManaged(pRcInfo->strDownloadLocation), NativeModule.ToManaged(pRcInfo->strRemoteControlFolder) ?? "");
			job.Device = string.Format("{0} {1} (IR code {2})", NativeModule.ToManaged(pRcInfo->strManufacturer), NativeModule.ToManaged(pRcInfo->strDevType), NativeModule.ToManaged(pRcInfo->strCurrentIRCode));
			job.IgnoreVersion = pRcInfo->bIgnoreVersion != 0;
			if (pInitParams->iProxyType != 0)
			{
				WebProxy proxy = new WebProxy(NativeModule.ToManaged(pInitParams->strProxyAddress), pInitParams->iProxyPort);
				if (pInitParams->strProxyUserName != null)
					proxy.Credentials = new NetworkCredential(NativeModule.ToManaged(pInitParams->strProxyUserName), NativeModule.ToManaged(pInitParams->strProxyPassword));
				job.Proxy = proxy;
			}
			for (int i = 0; i < pRcInfo->nRemotes; i++)
				job.Remotes.Add(new KeyValuePair<string, string>(NativeModule.ToManaged(pRcInfo->pRemotes[i].strName), NativeModule.ToManaged(pRcInfo->pRemotes[i].strVersion)));

			m_pNotifier = pNotifier;
			m_bCancelled = false;
			m_bRunning = true;
			m_worker = new Thread(delegate() { Download(job); });
			m_worker.IsBackground = true;
			m_worker.Start();
			return SUCCESS;
		}
	}

	internal int Cancel()
	{
		lock (m_lock)
		{
			if (!m_bRunning)
				return ERROR;
			m_bCancelled = true;
			if (m_currentRequest != null)
				m_currentRequest.Abort();
			return SUCCESS;
		}
	}

	internal int GetStatus()
	{
		return m_status;
	}

	/// <summary>
	/// Stops a download that runs and waits for it, so it no longer calls the notifier.
	/// </summary>
	internal void Release()
	{
		Cancel();
		Thread worker = m_worker;
		if (worker != null && worker != Thread.CurrentThread)
			worker.Join();
	}

	private void Download(Job job)
	{
		IRCDownloadNotifier.RCStatus status = IRCDownloadNotifier.RCStatus.COMPLETED;
		StreamWriter log = null;
		try
		{
			log = new StreamWriter(job.LogFile, true);
			log.WriteLine("{0:u} Downloading {1} remote(s) for {2} from {3}", DateTime.Now, job.Remotes.Count, job.Device, job.BaseUri);
			Notify(IRCDownloadNotifier.RCStatus.START, 0);
			Directory.CreateDirectory(job.RemoteControlFolder);

			for (int i = 0; i < job.Remotes.Count; i++)
			{
				string name = job.Remotes[i].Key;
				uint percent = (uint)((i + 1) * 100 / job.Remotes.Count);
				string version = Encoding.UTF8.GetString(Fetch(job, name + ".ver")).Trim();
				if (!job.IgnoreVersion && CompareVersions(version, job.Remotes[i].Value) <= 0)
				{
					log.WriteLine("{0}: version {1} is not newer than {2}, skipped", name, version, job.Remotes[i].Value);
					Notify(IRCDownloadNotifier.RCStatus.NO_UPDATE, percent);
					continue;
				}
				File.WriteAllBytes(Path.Combine(job.RemoteControlFolder, name + ".rc"), Fetch(job, name + ".rc"));
				log.WriteLine("{0}: version {1} downloaded", name, version);
				Notify(IRCDownloadNotifier.RCStatus.DOWNLOADING, percent);
			}
		}
		catch (WebException e)
		{
			status = m_bCancelled ? IRCDownloadNotifier.RCStatus.STOPPED : IRCDownloadNotifier.RCStatus.FAILED;
			if (log != null)
				log.WriteLine(e.Message);
		}
		catch (Exception e)
		{
			status = IRCDownloadNotifier.RCStatus.FRAMEWORK_FAILED;
			if (log != null)
				log.WriteLine(e.Message);
		}

		if (log != null)
		{
			log.WriteLine("{0:u} {1}", DateTime.Now, status);
			log.Dispose();
		}
		lock (m_lock)
		{
			m_bRunning = false;
			m_currentRequest = null;
		}
		Notify(status, (status == IRCDownloadNotifier.RCStatus.COMPLETED) ? 100u : 0u);
	}

	private byte[] Fetch(Job job, string fileName)
	{
		WebRequest request = WebRequest.Create(new Uri(job.BaseUri, fileName));
		if (job.Proxy != null)
			request.Proxy = job.Proxy;
		lock (m_lock)
		{
			if (m_bCancelled)
				throw new WebException("Cancelled", WebExceptionStatus.RequestCanceled);
			m_currentRequest = request;
		}

		using (WebResponse response = request.GetResponse())
		using (Stream content = response.GetResponseStream())
		using (MemoryStream data = new MemoryStream())
		{
			content.CopyTo(data);
			return data.ToArray();
		}
	}

	private void Notify(IRCDownloadNotifier.RCStatus status, uint nAdditionalInfo)
	{
		m_status = (int)status;
		m_pNotifier->Notify(status, nAdditionalInfo);
	}

	/// <summary>
	/// Above zero when left is newer; an empty right (no version yet) is older than any.
	/// </summary>
	private static int CompareVersions(string left, string right)
	{
		if (string.IsNullOrEmpty(right))
			return 1;

		string[] leftParts = left.Split('.');
		string[] rightParts = right.Split('.');
		for (int i = 0; i < Math.Max(leftParts.Length, rightParts.Length); i++)
		{
			int difference = ((i < leftParts.Length) ? int.Parse(leftParts[i]) : 0) - ((i < rightParts.Length) ? int.Parse(rightParts[i]) : 0);
			if (difference != 0)
				return difference;
		}
		return 0;
	}
}

namespace boost
{
	/// <summary>
	/// boost::shared_ptr&lt;IRCDownloader&gt;: native memory holding the downloader.
	/// </summary>
	internal unsafe struct SharedRCDownloader
	{
		private IntPtr m_handle;

		internal static SharedRCDownloader* New()
		{
			SharedRCDownloader* p = NativeModule.New<SharedRCDownloader>();
			p->m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(new IRCDownloader()));
			return p;
		}

		internal IRCDownloader Get()
		{
			return (IRCDownloader)GCHandle.FromIntPtr(m_handle).Target;
		}

		internal static void Delete(SharedRCDownloader* p)
		{
			p->Get().Release();
			GCHandle.FromIntPtr(p->m_handle).Free();
			NativeModule.DeleteArray(p);
		}
	}
}
