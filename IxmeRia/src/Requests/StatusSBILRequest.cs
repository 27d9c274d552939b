/*
 * Subclasses only start the box library request in StartOperation and may watch progress in
 * OnRequestEvent. The running flag, the mapping of the request's outcome to a
 * RequestCompletionStatus and the single raise of RequestCompleted are kept here. _isRunning and
 * the request reference are used by both the caller's thread and the notification thread, so both
 * are read and written under _syncRoot. Start must come before Cancel, and disposing detaches the
 * status handler.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Common;
using SMBridge.SBILBridge;
using SMBridge.SBILBridge.Defs;

namespace IxmeRia.Requests
{
	/// <summary>
	/// A request carried out by one asynchronous request of a box library object. Start runs
	/// StartOperation, which sets SBILAsyncRequest; from then on the request's status notifications
	/// of this request's status code report progress (OnRequestEvent) and completion
	/// (OnRequestCompleted, which raises RequestCompleted once).
	/// </summary>
	[ComVisible(false)]
	internal abstract class StatusSBILRequest<T> : DisposableBase, IRequest where T : NativeLayer.Interface
	{
		#region Fields
		private readonly object _syncRoot = new object();
		private readonly T _sbilObject;
		private readonly SBILStatusCode _statusCode;
		private Request _sbilAsyncRequest;
		/// <summary>
		/// True from the beginning of Start until Complete clears it; Complete's test-and-clear of
		/// this flag lets RequestCompleted fire only once per run.
		/// </summary>
		private bool _isRunning;
		#endregion

		#region Construction
		protected StatusSBILRequest(T sbilObject, SBILStatusCode statusCode)
		{
			_sbilObject = sbilObject;
			_statusCode = statusCode;
		}
		#endregion

		#region IRequest
		public event RequestStartedEventHandler RequestStarted;
		public event RequestCompletedEventHandler RequestCompleted;
		public event RequestProgressEventHandler RequestProgress;

		/// <summary>
		/// A start that StartOperation refuses completes at once as Failed.
		/// </summary>
		public void Start()
		{
			EnsureNotDisposed();
			lock (_syncRoot)
			{
				// Set before StartOperation so that a refused start still passes Complete's
				// running check and raises Failed.
				_isRunning = true;
			}

			if (!StartOperation())
			{
				Complete(RequestCompletionStatus.Failed, null);
				return;
			}

			RequestStartedEventHandler started = RequestStarted;
			if (started != null)
			{
				started(this, EventArgs.Empty);
			}
			SBILAsyncRequest.StatusNotification += OnStatusNotification;
		}

		public void Cancel()
		{
			EnsureNotDisposed();
			Request request = SBILAsyncRequest;
			// Before Start the request is null, and after completion IsRunning is false, so in
			// either case nothing is sent.
			if (IsRunning && request != null)
			{
				request.Cancel();
			}
		}

		public bool IsRunning
		{
			get { lock (_syncRoot) return _isRunning; }
		}
		#endregion

		#region For the requests
		protected T SBILObject
		{
			get { EnsureNotDisposed(); return _sbilObject; }
		}

		protected Request SBILAsyncRequest
		{
			get { lock (_syncRoot) return _sbilAsyncRequest; }
			set { lock (_syncRoot) _sbilAsyncRequest = value; }
		}

		/// <summary>
		/// Starts the box library request and sets SBILAsyncRequest; false when it did not start.
		/// </summary>
		protected abstract bool StartOperation();

		protected virtual void OnRequestEvent(Request request)
		{
		}

		protected virtual void OnRequestCompleted(Request request)
		{
			RequestCompletionStatus status;
			switch (request.Status)
			{
				case SBILRequestStatus.Succeeded: status = RequestCompletionStatus.Succeeded; break;
				case SBILRequestStatus.Cancelled: status = RequestCompletionStatus.Cancelled; break;
				// Example: a request ending in Timeout completes as Timeout; any status other than
				// the three listed becomes Failed.
				case SBILRequestStatus.Timeout:   status = RequestCompletionStatus.Timeout;   break;
				default:                          status = RequestCompletionStatus.Failed;    break;
			}
			Complete(status, request.Data);
		}

		protected override void DisposeManagedResources()
		{
			Request request = SBILAsyncRequest;
			if (request != null)
			{
				// Detaches the handler so no completion is raised after disposal; the box library
				// request itself is not cancelled here.
				request.StatusNotification -= OnStatusNotification;
			}
			base.DisposeManagedResources();
		}
		#endregion

		#region Implementation
		private void OnStatusNotification(Request request, SBILStatusCode statusCode)
		{
			// Notifications carrying other status codes on the same request are ignored.
			if (statusCode != _statusCode)
			{
				return;
			}

			if (!request.IsCompleted)
			{
				OnRequestEvent(request);
				return;
			}

			// Unsubscribed before completing, so later notifications of this request no longer
			// reach the handler.
			request.StatusNotification -= OnStatusNotification;
			OnRequestCompleted(request);
		}

		private void Complete(RequestCompletionStatus status, object result)
		{
			lock (_syncRoot)
			{
				if (!_isRunning)
				{
					return;
				}
				_isRunning = false;
			}

			// Handlers run outside the lock, so other threads can read IsRunning while they run.
			RequestCompletedEventHandler completed = RequestCompleted;
			if (completed != null)
			{
				completed(this, new RequestCompletedEventArgs(status, result));
			}
		}
		#endregion
	}
}
