/*
 * Carries the outcome of an asynchronous operation to event handlers: a three-way status, taken
 * from an SBIL operation context or given directly, plus an optional error. Derived args can
 * overwrite the protected fields after this constructor has run.
 */
using System;

namespace IxmeRia.Evolution
{
	public class OperationCompletedEventArgs : EventArgs
	{
		public enum CompletionStatus
		{
			Succeeded,
			Failed,
			Aborted
		}
		internal static OperationCompletedEventArgs CreateEventArgsOnSuccess()
		{
			return new OperationCompletedEventArgs(CompletionStatus.Succeeded);
		}
		/// <summary>
		/// The Failed status, with the error that caused it.
		/// </summary>
		internal static OperationCompletedEventArgs CreateEventArgsOnError(Error error)
		{
			OperationCompletedEventArgs eventArgs = new OperationCompletedEventArgs(CompletionStatus.Failed);
			eventArgs._error = error;
			return eventArgs;
		}
		/// <summary>
		/// CompletedWithError and any status not listed map to Failed, and this path never sets
		/// _error.
		/// </summary>
		internal OperationCompletedEventArgs(Evolution.Generic.SBILAsyncOperationContext operationContext)
		{
			switch (operationContext.Status)
			{
				case Evolution.Generic.SBILAsyncOperationContext.OperationStatus.CompletedWithSuccess:  _status = CompletionStatus.Succeeded; break;
				case Evolution.Generic.SBILAsyncOperationContext.OperationStatus.Aborted:               _status = CompletionStatus.Aborted;   break;
				case Evolution.Generic.SBILAsyncOperationContext.OperationStatus.CompletedWithError:
				default:                                                                                _status = CompletionStatus.Failed;    break;
			}
		}
		internal OperationCompletedEventArgs(CompletionStatus status)
		{
			_status = status;
		}
		public CompletionStatus Status
		{
			get { return _status; }
		}
		/// <summary>
		/// Why the operation failed, where that is known; null otherwise.
		/// </summary>
		public Error Error
		{
			get { return _error; }
		}

		/// <summary>
		/// Protected so that derived args can turn a success into Failed with an error after
		/// inspecting the result.
		/// </summary>
		protected CompletionStatus _status;
		protected Error            _error;
	}
}
