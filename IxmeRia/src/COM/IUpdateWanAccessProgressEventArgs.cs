/*
 * Dual COM interface that gives early-bound and late-bound callers read-only progress totals,
 * current progress and an event identifier.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
    [Guid("4ADC6A9D-C776-4e63-B28A-CA993AB31027")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUpdateWanAccessProgressEventArgs
    {
        int ProgressTotal { get; }
        int ProgressCurrent { get; }
        String EventId { get; }
    }
}
