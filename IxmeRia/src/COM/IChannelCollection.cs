/*
 * Declares the COM-facing contract of the channel collection, and the dispatch interface through
 * which the collection fires events to COM clients. Scan, Load, Save and SwitchToChannel only
 * start asynchronous requests. Their outcome arrives later as ScanFinished, ChannelsLoaded,
 * ChannelsSaved or ChannelSwitched. The implementation throws ObjectBusyException when a request
 * of the same kind is still running.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("A03BD093-A9F9-4679-A568-D287BE9D0537")]
    public interface IChannelCollection
    {
        void Scan(IxmeRia.Core.ChannelsScanFlag flags);

        void Load();

        void Save();

        void SwitchToChannel(int channelNumber);

        /// <summary>
        /// The implementation returns the first channel with that number, or null when none
        /// matches.
        /// </summary>
        IxmeRia.Core.Channel GetByNumber(int channelNumber);

        IxmeRia.Core.Channel CurrentChannel { get; }

        int CurrentChannelNumber { get; }

        bool Contains(IxmeRia.Core.Channel item);

        void CopyTo(IxmeRia.Core.Channel[] array, int arrayIndex);

        int IndexOf(IxmeRia.Core.Channel item);

        System.Collections.IEnumerator GetEnumerator();

        int Count { get; }

        bool IsReadOnly { get; }

        IxmeRia.Core.Channel this[int index] { get; }
    }

    /// <summary>
    /// The interface is IDispatch-only, and COM clients bind to these DispIds, so changing a number
    /// breaks existing event handlers.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("EFC2B239-1AB9-42eb-B2BD-5D0F73C47BA6")]
    public interface IChannelCollectionEvents
    {
        [DispId(1)]
        void ScanStarted([MarshalAs(UnmanagedType.IDispatch)]object sender, IxmeRia.Core.BaseEventArgs eventArgs);
        
        [DispId(2)]
        void ScanFinished([MarshalAs(UnmanagedType.IDispatch)]object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);

        [DispId(3)]
        void ScanProgress([MarshalAs(UnmanagedType.IDispatch)]object sender, IxmeRia.Core.ChannelScanProgressEventArgs eventArgs);

        [DispId(4)]
        void ChannelsLoaded([MarshalAs(UnmanagedType.IDispatch)]object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);

        [DispId(5)]
        void ChannelsSaved([MarshalAs(UnmanagedType.IDispatch)]object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);

        [DispId(6)]
        void ChannelSwitched([MarshalAs(UnmanagedType.IDispatch)]object sender, IxmeRia.Core.ChannelSwitchedEventArgs eventArgs);
    }

}
