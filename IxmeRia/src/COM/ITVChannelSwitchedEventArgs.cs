/*
 * Declares the dual COM interface for a channel switch result: completion status, a result object,
 * and the channel with its number.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;
using IxmeRia.Requests;

namespace IxmeRia.COM
{
	[Guid("E81207D5-E8B1-4dc9-8F16-76C6E81CE529"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITVChannelSwitchedEventArgs
	{
        string EventId { get; }
		RequestCompletionStatus Status { get; }
		Object Result { get; }
		TVChannel Channel { get; }
		int ChannelNumber { get; }
	}
}
