/*
 * Declares the dual COM interface for one TV channel. It exposes the read-only number, minor
 * number, text form, frequency, index, owner and kind, and bool-returning calls to switch to the
 * channel or tune it up, down or to a frequency in MHz.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("19E615B2-B000-44B1-8E07-C205AB1996C4"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITVChannel
	{
		int ChannelNumber { get; }
		int ChannelNumberMinor { get; }
		string ChannelNumberAsString { get; }
		TVChannelCollection Owner { get; }
		float Frequency { get; }
		int Index { get; }
		bool IsAlive { get; }
		bool IsDigital { get; }
		TVChannel.ChannelType Type { get; }
		bool SwitchTo();
		bool TuneDown();
		bool TuneToFrequency(float frequencyMHz);
		bool TuneUp();
		bool IsTVChannelDigital(TVChannel channel);
		AnalogTVChannel CastToAnalogTVChannel(TVChannel channel);
		DigitalTVChannel CastToDigitalTVChannel(TVChannel channel);
	}
}
