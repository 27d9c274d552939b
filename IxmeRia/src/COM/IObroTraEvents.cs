/*
 * Dispatch-only COM event interface: late-bound clients receive each event through a single method
 * at dispatch ID 1, with the sender marshaled as IDispatch.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.COM
{
    [Guid("BEE331AF-2D1F-44ea-8B7C-A8E7857A1CD8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IObroTraEvents
    {
        [DispId(1)]
        void IxmeRiaEvent([MarshalAs(UnmanagedType.IDispatch)] object sender, BaseEventArgs eventArgs);
    }
}
