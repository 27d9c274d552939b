/*
 * Bit flags for an input. The low bits mark configuration and channel abilities. CompAny is the
 * mask 0x00FF0000 over the Comp bits: CompSVideo 0x00080000 ANDed with it gives 0x00080000, which
 * is nonzero.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("D4AC2C8A-4315-43a3-8DED-7A7C61F8D797")]
	[Flags]
	public enum InputFlag
	{
		Configured = 0x00000001,
		ExternalBox = 0x00000002,
		IrChannels = 0x00000004,
		InternalTuner = 0x00000010,
		ChannelList = 0x00000020,
		ChannelTune = 0x00000040,
		ChannelScanext = 0x00000080,
		CompAny = 0x00FF0000,
		CompCoaxial = 0x00020000,
		CompComposite = 0x00040000,
		CompSVideo = 0x00080000,
		CompComponent = 0x00100000,
	}
}
