/*
 * Declares the contract for a request that can be started and cancelled, and that reports start,
 * progress and completion through three events. Completion carries RequestCompletedEventArgs. Each
 * delegate and the interface are marked ComVisible(false), which keeps them out of COM exports.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Requests
{
	#region delegates
	[ComVisible(false)]
	internal delegate void RequestStartedEventHandler(object sender, EventArgs eventArgs);

	[ComVisible(false)]
	internal delegate void RequestCompletedEventHandler(object sender, RequestCompletedEventArgs eventArgs);

	[ComVisible(false)]
	internal delegate void RequestProgressEventHandler(object sender, EventArgs eventArgs);
	#endregion

	[ComVisible(false)]
	internal interface IRequest : IDisposable
	{
		#region methods
		void Start();
		void Cancel();
		#endregion

		#region properties
		bool IsRunning
		{
			get;
		}
		#endregion

		#region events
		event RequestStartedEventHandler RequestStarted;
		event RequestCompletedEventHandler RequestCompleted;
		event RequestProgressEventHandler RequestProgress;
		#endregion
	}
}
