/*
 * Declares the dual COM interface for a TV channel list. It provides indexed and enumerated
 * access, lookup by number, scanning with options, loading, saving and removal. Each per-channel
 * operation comes in two forms: one keyed by a single channel number, one by an ATSC major and
 * minor pair.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("A03BD093-A9F9-4679-A568-D287BE9D0537"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITVChannelCollection
	{
		int Count { get; }
		TVChannel CurrentChannel { get; }
		/// <summary>
		/// The current channel number and minor number are settable, while CurrentChannel itself is
		/// read-only.
		/// </summary>
		int CurrentChannelNumber { get; set;}
		int CurrentChannelNumberMinor { get; set; }
		bool IsReadOnly { get; }
		TVChannel this[int index] { get; }
		bool Contains(TVChannel item);
		TVChannel GetByNumber(int channelNumber);
		TVChannel GetByATSCNumber(int channelNumberMajor, int channelNumberMinor);
		IEnumerator GetEnumerator();
		int IndexOf(TVChannel item);
		void Scan(TVChannelCollection.ChannelsScanOptions options);
		void Load();
		void Save();
		void Remove(TVChannel channel);
		void RemoveAt(int index);
		void SwitchToChannel(int channelNumber);
		void SwitchToATSCChannel(int channelNumberMajor, int channelNumberMinor);
		void TuneChannelDown(int channelNumber);
		void TuneATSCChannelDown(int channelNumberMajor, int channelNumberMinor);
		void TuneChannelToFrequency(int channelNumber, float frequencyMHz);
		void TuneATSCChannelToFrequency(int channelNumberMajor, int channelNumberMinor, float frequencyMHz);
		void TuneChannelUp(int channelNumber);
		void TuneATSCChannelUp(int channelNumberMajor, int channelNumberMinor);
	}
}
