// Stand-in for the box library (SMBridge.SBILBridge): its core, the property sets and requests the
// core answers with, and firmware loaded from a file. No box is reached: the boxes are simulated
// from the core's ini file, as below.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using NativeLayer;
using SMBridge.SBILBridge.Defs;

namespace SMBridge.SBILBridge
{
	/// <summary>
	/// The box library's core. It keeps its properties in the ini file it was created with:
	/// section [SBIL] holds them as NAME=value, a name being one of SBILProperties' names, one of
	/// SBILProperty's or an id's number. Every other section is a simulated box, its properties
	/// named by SBILProperty (DoctorSBIFinderID, DoctorSBIName, DoctorSBIPIPAddress, ...).
	/// </summary>
	public class Core : Interface
	{
		private const string SettingsSection = "SBIL";

		private readonly string _iniFilePath;
		private readonly List<PropSet> _boxes = new List<PropSet>();

		public Core(string iniFilePath)
		{
			_iniFilePath = iniFilePath;

			Interface section = null;
			foreach (string line in ReadIniLines())
			{
				string text = line.Trim();
				if (text.StartsWith("[") && text.EndsWith("]"))
				{
					section = (text == "[" + SettingsSection + "]") ? (Interface)this : new PropSet();
					if (section != this)
						_boxes.Add((PropSet)section);
				}
				else if (section != null && !text.StartsWith(";") && text.Contains("="))
				{
					int separator = text.IndexOf('=');
					section.SetPropertyValue(PropertyId(text.Substring(0, separator).Trim()), text.Substring(separator + 1).Trim());
				}
			}
		}

		/// <summary>
		/// Writes the [SBIL] section back with the current properties; the other sections stay.
		/// </summary>
		public void SaveSBILSettings()
		{
			List<string> lines = new List<string>();
			lines.Add("[" + SettingsSection + "]");
			foreach (KeyValuePair<SBILProperty, object> property in CopyProperties())
				lines.Add(PropertyName(property.Key) + "=" + Convert.ToString(property.Value, CultureInfo.InvariantCulture));

			bool inSettings = false;
			foreach (string line in ReadIniLines())
			{
				string text = line.Trim();
				if (text.StartsWith("[") && text.EndsWith("]"))
					inSettings = (text == "[" + SettingsSection + "]");
				if (!inSettings)
					lines.Add(line);
			}
			File.WriteAllLines(_iniFilePath, lines.ToArray());
		}

		/// <summary>
		/// Reports each box with the finder ID (every box when it is null) as a result of the
		/// request. Looking for one ID succeeds once it is found; otherwise the request waits for
		/// the timeout (in ms) and then succeeds when it looked for every box, and fails when the
		/// ID was not found.
		/// </summary>
		public Request DiscoverLocal(string finderId, int timeout)
		{
			return new Request(SBILStatusCode.DiscoverLocal, delegate(Request request)
			{
				LookUp(request, finderId, timeout, request.Report);
			});
		}

		/// <summary>
		/// Stands in for the registration server: the box with the finder ID, from the boxes of
		/// the ini file, becomes the request's Data. An ID that is not there fails after the
		/// timeout.
		/// </summary>
		public Request ResolveSRS(string finderId, int timeout)
		{
			return new Request(SBILStatusCode.SrsResolve, delegate(Request request)
			{
				LookUp(request, finderId, timeout, delegate(PropSet box) { request.Data = box; });
			});
		}

		/// <summary>
		/// Makes an HTTP GET of the URL: through the proxy of the proxy settings when their proxy
		/// type is not NoValue, directly when it is, and through the system's proxy when they ask
		/// for auto-detection or the browser's settings. Every proxy type is spoken to as an HTTP
		/// proxy. The request succeeds when the URL answers with a success status (the status code
		/// is its Data).
		/// </summary>
		public Request TestProxy(string url, PropSet proxySet)
		{
			return new Request(SBILStatusCode.kSBILStatusTestProxyConnection, delegate(Request request)
			{
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
				if (proxySet.GetPropertyValue<int>(SBILProperties.SBIL_PROXY_AUTODETECT) == 0 && proxySet.GetPropertyValue<int>(SBILProperties.SBIL_USER_IE_SETTING) == 0)
				{
					webRequest.Proxy = null;
					if ((SBILProxyType)proxySet.GetPropertyValue<int>(SBILProperties.SBIL_PROXY_TYPE) != SBILProxyType.NoValue)
					{
						UriBuilder proxyAddress = new UriBuilder(proxySet.GetPropertyValue<string>(SBILProperties.SBIL_PROXY_URL));
						proxyAddress.Port = proxySet.GetPropertyValue<int>(SBILProperties.SBIL_PROXY_PORT);
						WebProxy proxy = new WebProxy(proxyAddress.Uri);
						string userId = proxySet.GetPropertyValue<string>(SBILProperties.SBIL_PROXY_USERID);
						if (!string.IsNullOrEmpty(userId))
							proxy.Credentials = new NetworkCredential(userId, proxySet.GetPropertyValue<string>(SBILProperties.SBIL_PROXY_PASSWORD));
						webRequest.Proxy = proxy;
					}
				}

				IAsyncResult response = webRequest.BeginGetResponse(null, null);
				int signalled = WaitHandle.WaitAny(new WaitHandle[] { response.AsyncWaitHandle, request.CompletedHandle }, webRequest.Timeout);
				if (signalled != 0)
				{
					// Cancelled, or no answer within the timeout
					webRequest.Abort();
					request.Complete(SBILRequestStatus.Timeout);
					return;
				}
				try
				{
					using (HttpWebResponse answer = (HttpWebResponse)webRequest.EndGetResponse(response))
					{
						request.Data = (int)answer.StatusCode;
					}
					request.Complete(SBILRequestStatus.Succeeded);
				}
				catch (WebException)
				{
					request.Complete(SBILRequestStatus.Failed);
				}
			});
		}

		protected override object GetValue(SBILProperty id)
		{
			if (id == SBILProperty.kSBILPropTestProxy)
				return new PropSet(CopyProperties());
			return base.GetValue(id);
		}

		private void LookUp(Request request, string finderId, int timeout, Action<PropSet> answer)
		{
			bool found = false;
			foreach (PropSet box in _boxes)
			{
				if (finderId == null || finderId == box.GetPropertyValue<string>(SBILProperty.DoctorSBIFinderID))
				{
					answer(box);
					found = true;
				}
			}

			if (finderId == null || !found)
				request.CompletedHandle.WaitOne(timeout);
			request.Complete((finderId == null || found) ? SBILRequestStatus.Succeeded : SBILRequestStatus.Failed);
		}

		private string[] ReadIniLines()
		{
			return (_iniFilePath != null && File.Exists(_iniFilePath)) ? File.ReadAllLines(_iniFilePath) : new string[0];
		}

		private static SBILProperty PropertyId(string name)
		{
			FieldInfo field = typeof(SBILProperties).GetField(name);
			return (field != null) ? (SBILProperty)field.GetValue(null) : (SBILProperty)Enum.Parse(typeof(SBILProperty), name);
		}

		private static string PropertyName(SBILProperty id)
		{
			foreach (FieldInfo field in typeof(SBILProperties).GetFields())
			{
				if ((SBILProperty)field.GetValue(null) == id)
					return field.Name;
			}
			return id.ToString();
		}
	}

	public class PropSet : Interface
	{
		public PropSet()
		{
		}

		internal PropSet(Dictionary<SBILProperty, object> properties)
		{
			foreach (KeyValuePair<SBILProperty, object> property in properties)
				SetPropertyValue(property.Key, property.Value);
		}
	}

	/// <summary>
	/// Firmware, as read from its file.
	/// </summary>
	public class Firmware : Interface
	{
		private readonly byte[] _data;

		public Firmware(string fileName)
		{
			_data = File.ReadAllBytes(fileName);
		}

		public byte[] Data
		{
			get { return _data; }
		}
	}

	/// <summary>
	/// An asynchronous request of the core. Its work runs on a worker thread and reports as
	/// status notifications: one for each result it adds while it runs, and one when it completes.
	/// Cancel completes it at once, on the caller's thread.
	/// </summary>
	public class Request : Interface
	{
		public delegate void StatusNotificationHandler(Request request, SBILStatusCode statusCode);

		private readonly object _lock = new object();
		private readonly SBILStatusCode _statusCode;
		private readonly Queue<Interface> _results = new Queue<Interface>();
		private readonly ManualResetEvent _completed = new ManualResetEvent(false);
		private StatusNotificationHandler _statusNotification;
		private int _resultCount;
		private SBILRequestStatus _status = SBILRequestStatus.Pending;
		private object _data;

		internal Request(SBILStatusCode statusCode, Action<Request> work)
		{
			_statusCode = statusCode;
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					work(this);
				}
				catch (Exception)
				{
					Complete(SBILRequestStatus.Failed);
				}
			});
		}

		/// <summary>
		/// A handler added after the request has started first receives the notifications it
		/// missed, so none is lost to a caller that subscribes once the core has returned.
		/// </summary>
		public event StatusNotificationHandler StatusNotification
		{
			add
			{
				int missed;
				lock (_lock)
				{
					_statusNotification += value;
					missed = _resultCount + ((_status != SBILRequestStatus.Pending) ? 1 : 0);
				}
				for (int i = 0; i < missed; i++)
					value(this, _statusCode);
			}
			remove
			{
				lock (_lock)
					_statusNotification -= value;
			}
		}

		public bool IsCompleted
		{
			get { return Status != SBILRequestStatus.Pending; }
		}

		public SBILRequestStatus Status
		{
			get { lock (_lock) return _status; }
		}

		public object Data
		{
			get { lock (_lock) return _data; }
			internal set { lock (_lock) _data = value; }
		}

		/// <summary>
		/// Takes the next result, or returns null when none is left.
		/// </summary>
		public Interface GetInterface(SBILProperty id)
		{
			lock (_lock)
				return (id == SBILProperty.PortalURL && _results.Count > 0) ? _results.Dequeue() : null;
		}

		public void Cancel()
		{
			Complete(SBILRequestStatus.Cancelled);
		}

		/// <summary>
		/// Set once the request has completed.
		/// </summary>
		internal WaitHandle CompletedHandle
		{
			get { return _completed; }
		}

		internal void Report(Interface result)
		{
			StatusNotificationHandler handler;
			lock (_lock)
			{
				if (_status != SBILRequestStatus.Pending)
					return;
				_results.Enqueue(result);
				_resultCount++;
				handler = _statusNotification;
			}
			if (handler != null)
				handler(this, _statusCode);
		}

		/// <summary>
		/// The first completion wins; a later one does nothing.
		/// </summary>
		internal void Complete(SBILRequestStatus status)
		{
			StatusNotificationHandler handler;
			lock (_lock)
			{
				if (_status != SBILRequestStatus.Pending)
					return;
				_status = status;
				handler = _statusNotification;
			}
			_completed.Set();
			if (handler != null)
				handler(this, _statusCode);
		}
	}
}
