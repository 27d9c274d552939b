/*
 * Declares the dispatch-only event interface that COM clients implement to follow channel list
 * activity: scan start, progress and finish, list load and save, channel switches, tuning
 * completion and tuner prescan.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;
using IxmeRia.Requests;

namespace IxmeRia.COM
{
	[Guid("EFC2B239-1AB9-42eb-B2BD-5D0F73C47BA6"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITVChannelCollectionEvents
	{
		/// <summary>
		/// Late-bound sinks bind by these DispIds, 1 to 8, so reordering the methods leaves sinks
		/// working but renumbering breaks them.
		/// </summary>
		[DispId(1)]
		void ScanStarted([MarshalAs(UnmanagedType.IDispatch)] object sender, BaseEventArgs eventArgs);
		[DispId(2)]
		void ScanFinished([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(3)]
		void ScanProgress([MarshalAs(UnmanagedType.IDispatch)] object sender, ChannelScanProgressEventArgs eventArgs);
		[DispId(4)]
		void ChannelsLoaded([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(5)]
		void ChannelsSaved([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(6)]
		void ChannelSwitched([MarshalAs(UnmanagedType.IDispatch)] object sender, ChannelSwitchedEventArgs eventArgs);
		[DispId(7)]
		void TuningCompleted([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(8)]
		void TunerPrescan([MarshalAs(UnmanagedType.IDispatch)] object sender, TunerPrescanEventArgs eventArgs);
	}
}
