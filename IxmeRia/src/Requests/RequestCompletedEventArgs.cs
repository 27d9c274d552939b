/*
 * Carries how a request ended and its result to RequestCompleted handlers; both are fixed at
 * construction and exposed read-only.
 */
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.Requests
{
	/// <summary>
	/// How a request ended, and what it answered with.
	/// </summary>
	[ComVisible(false)]
	public class RequestCompletedEventArgs : BaseEventArgs
	{
		private RequestCompletionStatus _status;
		private object _result;

		/// <summary>
		/// Passes a null event id.
		/// </summary>
		internal RequestCompletedEventArgs(RequestCompletionStatus status, object result)
			: base(null)
		{
			_status = status;
			_result = result;
		}

		public RequestCompletionStatus Status
		{
			get { return _status; }
		}

		public object Result
		{
			// From StatusSBILRequest, null when the start was refused, otherwise the request's
			// Data.
			get { return _result; }
		}
	}
}
