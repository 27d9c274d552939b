using SMBridge.SBILBridge;

namespace IxmeRia.Evolution.Generic
{
	/// <summary>
	/// One run of an operation: the request it started, the arguments it was started with, the
	/// caller's data, and how it stands.
	/// </summary>
	internal class SBILAsyncOperationContext
	{
		internal enum OperationStatus
		{
			InProgress,
			CompletedWithSuccess,
			CompletedWithError,
			Aborted
		}

		private readonly Request _sbilRequest;
		private readonly object[] _arguments;
		private readonly object _userData;
		private OperationStatus _status;

		internal SBILAsyncOperationContext(Request sbilRequest, object[] arguments, object userData)
		{
			_sbilRequest = sbilRequest;
			_arguments = arguments;
			_userData = userData;
		}

		internal OperationStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}

		internal Request SBILRequest { get { return _sbilRequest; } }
		internal object[] Arguments { get { return _arguments; } }
		internal object UserData { get { return _userData; } }
	}
}
