/*
 * Declares the dual COM interface for a frame event: an event ID and its VideoFrameData.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("E443D291-DD41-4670-AF1B-24C1D3D7B036"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVideoFrameEventArgs
	{
        string EventId { get; }
		VideoFrameData VideoFrameData { get; }
	}
}
