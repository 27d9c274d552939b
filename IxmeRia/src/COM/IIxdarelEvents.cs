/*
 * Declares the dispatch-only event interface that COM clients implement for per-device
 * notifications. It covers open and close, configuration load, save and status, video lock changes
 * and takeover. It also covers the start, progress and finish of firmware upgrades and WAN access
 * changes.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Core;
using IxmeRia.Requests;

namespace IxmeRia.COM
{
	[Guid("78CDF019-FB8F-4eac-A015-2F2D1EDCD15C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IIxdarelEvents
	{
		/// <summary>
		/// Completion events carry RequestCompletedEventArgs, while the start events further down
		/// carry only BaseEventArgs.
		/// </summary>
		[DispId(1)]
		void DeviceOpened([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(2)]
		void DeviceClosed([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(3)]
		void ConfigurationLoaded([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(4)]
		void ConfigurationSaved([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(5)]
		void ConfigurationStatusSet([MarshalAs(UnmanagedType.IDispatch)] object sender, ConfigurationStatusSetEventArgs eventArgs);
		[DispId(6)]
		void VideoLockChanged([MarshalAs(UnmanagedType.IDispatch)] object sender, VideoLockChangeEventArgs eventArgs);
		[DispId(7)]
		void DeviceTakenover([MarshalAs(UnmanagedType.IDispatch)] object sender, DeviceTakenoverEventArgs eventArgs);
		/// <summary>
		/// DispIds jump from 7 to 30, so the firmware and WAN events form a separate numbered
		/// block. DispIds must stay unique, so a new event needs a number outside both blocks
		/// already taken.
		/// </summary>
		[DispId(30)]
		void FirmwareUpgradeStarted([MarshalAs(UnmanagedType.IDispatch)] object sender, BaseEventArgs eventArgs);
		[DispId(31)]
		void FirmwareUpgradeFinished([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
		[DispId(32)]
		void FirmwareUpgradeProgress([MarshalAs(UnmanagedType.IDispatch)] object sender, FirmwareUpgradeProgressEventArgs eventArgs);
		[DispId(33)]
		void SetWanAccessStarted([MarshalAs(UnmanagedType.IDispatch)] object sender, BaseEventArgs eventArgs);
		[DispId(34)]
		void SetWanAccessProgress([MarshalAs(UnmanagedType.IDispatch)] object sender, SetWanAccessProgressEventArgs eventArgs);
		[DispId(35)]
		void SetWanAccessFinished([MarshalAs(UnmanagedType.IDispatch)] object sender, RequestCompletedEventArgs eventArgs);
	}
}
