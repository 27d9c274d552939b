/*
 * Declares the dual COM interface for a video lock change event: an event ID and a VideoLockState.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("612A91C4-4765-4902-AA4B-2F0A445C6F1C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVideoLockChangeEventArgs
	{
        string EventId { get; }
		VideoLockState VideoLockState { get; }
	}
}
