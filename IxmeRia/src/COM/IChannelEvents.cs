/*
 * Declares the IDispatch event interface through which a channel tells COM clients that a tuning
 * request has completed.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("515B6C7D-E69B-4b53-8D4A-427E83DA74F5")]
    public interface IChannelEvents
    {
        [DispId(1)]
        void TuningCompleted([MarshalAs(UnmanagedType.IDispatch)]object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
    }
}
