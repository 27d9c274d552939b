/*
 * Exposes a channel-switch result to COM. If the collection has no channel with the requested
 * number, the event arguments are built from the number alone.
 */
using System.Runtime.InteropServices;
using IxmeRia.Core;
using IxmeRia.Requests;

namespace IxmeRia.COM
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("E81207D5-E8B1-4dc9-8F16-76C6E81CE529")]
    public interface IChannelSwitchedEventArgs
    {
        string EventId { get; }

        RequestCompletionStatus Status { get; }

        object Result { get; }

        Channel Channel { get; }

        int ChannelNumber { get; }
    }
}
