/*
 * Declares the dual COM interface for scan progress data. It gives the channel being scanned,
 * total channels, counts of scrambled and clear channels found, and the last found channel as
 * major number, minor number and text.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("6FBFC16D-5F18-44ea-9AE6-B97A8E0A5D06"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITVChannelScanProgressEventArgs
	{
		string EventId { get; }
		int CurrentChannelNumber { get; }
		int TotalChannels { get; }
		int ScrambledChannelsFound { get; }
		int ClearChannelsFound { get; }
		int LastFoundChannelNumber { get; }
		int LastFoundChannelNumberMinor { get; }
		string LastFoundChannelNumberAsString { get; }
	}
}
