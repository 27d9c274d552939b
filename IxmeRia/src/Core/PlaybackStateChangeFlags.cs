/*
 * Bit flags; Macrovision and VideoLock both contain bit 1, each adding its own high bit, 28 or 29.
 */
using System;

namespace IxmeRia.Core
{
	[Flags]
	public enum PlaybackStateChangeFlags
	{
		AspectRatio = 1 << 0,
		Macrovision = (1 << 28) | (1 << 1),
		VideoLock = (1 << 29) | (1 << 1),
		ChannelChange = 1 << 2,
		VideoPresence = 1 << 3,
	}
}
