/*
 * Declares the dual COM interface for prescan event data: an event ID and an integer scan type.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
	[Guid("C61064AB-C096-4c69-A65C-BF2AF6C5877C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITunerPrescanEventArgs
	{
        string EventId { get; }
		int ScanType { get; }
	}
}
