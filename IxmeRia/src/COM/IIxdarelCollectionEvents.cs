/*
 * Declares the outgoing event interface that COM clients implement to follow collection activity:
 * discovery start and finish, boxes discovered, lost or resolved, and boxes added or removed.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Core;
using IxmeRia.Requests;

namespace IxmeRia.COM
{
	[Guid("EA79A3A5-C2B6-4ede-A43E-FBC9A175A66B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IIxdarelCollectionEvents
	{
		/// <summary>
		/// Each sender is marshaled as an IDispatch pointer, so scripting sinks can call back into
		/// the source object late-bound.
		/// </summary>
		[DispId(1)]
		void DiscoveryStarted([MarshalAs(UnmanagedType.IDispatch)] object sender, BaseEventArgs eventArgs);
		[DispId(2)]
		void DiscoveryFinished([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(3)]
		void BoxDiscovered([MarshalAs(UnmanagedType.IDispatch)] object sender, IxdarelEventArgs eventArgs);
		[DispId(4)]
		void BoxLost([MarshalAs(UnmanagedType.IDispatch)] object sender, IxdarelEventArgs eventArgs);
		[DispId(5)]
		void BoxResolved([MarshalAs(UnmanagedType.IDispatch)] object sender, IxdarelEventArgs eventArgs);
		[DispId(6)]
		void BoxAdded([MarshalAs(UnmanagedType.IDispatch)] object sender, IxdarelEventArgs eventArgs);
		[DispId(7)]
		void BoxRemoved([MarshalAs(UnmanagedType.IDispatch)] object sender, IxdarelEventArgs eventArgs);
	}
}
