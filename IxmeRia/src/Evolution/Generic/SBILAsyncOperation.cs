using SMBridge.SBILBridge;
using SMBridge.SBILBridge.Defs;

namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// Runs one box library method at a time: Start calls the method by name with its arguments
	/// and keeps the Request it returns, whose status notifications are reported as progress and
	/// then, once, as completion. Disposal completes when no run is left.
	/// </summary>
	internal class SBILAsyncOperation : AsyncDisposableInstance
	{
		internal delegate void OperationEventHandler(SBILAsyncOperation sender, SBILAsyncOperationContext context);

		private readonly object _syncRoot = new object();
		private readonly NativeLayer.Interface _sbilResource;
		private readonly string _methodName;
		private SBILAsyncOperationContext _context;
		private ThreadSafeBool _isRunning;

		internal SBILAsyncOperation(NativeLayer.Interface sbilResource, string methodName)
		{
			_sbilResource = sbilResource;
			_methodName = methodName;
		}

		internal event OperationEventHandler OperationInProgress;
		internal event OperationEventHandler OperationCompleted;

		internal bool IsRunning
		{
			get { return _isRunning.Value; }
		}

		internal Request SBILRequest
		{
			get { lock (_syncRoot) return _context.SBILRequest; }
		}

		/// <summary>
		/// False, and nothing started, while a run is going on, once disposal has begun, or when
		/// the method gives no request.
		/// </summary>
		internal bool Start(object userData, params object[] arguments)
		{
			SBILAsyncOperationContext context;
			lock (_syncRoot)
			{
				if (IsDisposing || IsRunning)
					return false;

				Request request = (Request)_sbilResource.GetType().GetMethod(_methodName).Invoke(_sbilResource, arguments);
				if (request == null)
					return false;

				context = _context = new SBILAsyncOperationContext(request, arguments, userData);
				_isRunning.Value = true;
			}

			context.SBILRequest.StatusNotification += delegate(Request request, SBILStatusCode statusCode)
			{
				OnStatusNotification(context);
			};
			return true;
		}

		protected internal override void DoDisposing()
		{
			if (!IsRunning)
				CompleteDisposing(this);
		}

		private void OnStatusNotification(SBILAsyncOperationContext context)
		{
			if (!context.SBILRequest.IsCompleted)
			{
				Raise(OperationInProgress, context);
				return;
			}

			lock (_syncRoot)
			{
				if (context.Status != SBILAsyncOperationContext.OperationStatus.InProgress)
					return;

				switch (context.SBILRequest.Status)
				{
					case SBILRequestStatus.Succeeded: context.Status = SBILAsyncOperationContext.OperationStatus.CompletedWithSuccess; break;
					case SBILRequestStatus.Cancelled: context.Status = SBILAsyncOperationContext.OperationStatus.Aborted;              break;
					default:                          context.Status = SBILAsyncOperationContext.OperationStatus.CompletedWithError;   break;
				}
				_isRunning.Value = false;
			}

			Raise(OperationCompleted, context);
			if (IsDisposing)
				CompleteDisposing(this);
		}

		private void Raise(OperationEventHandler operationEvent, SBILAsyncOperationContext context)
		{
			if (operationEvent != null)
				operationEvent(this, context);
		}
	}
}
