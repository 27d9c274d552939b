/*
 * Exposes scan progress to COM: the event id, the current channel number and the total channel
 * count.
 */
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.COM
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("6FBFC16D-5F18-44ea-9AE6-B97A8E0A5D06")]
    public interface IChannelScanProgressEventArgs
    {
        string EventId { get; }

        int CurrentChannelNumber { get; }

        int TotalChannels { get; }
    }
}
