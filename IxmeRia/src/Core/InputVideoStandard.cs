/*
 * Bit flags for video standards, held in the top four bits. Mask 0xF0000000 needs unchecked
 * because it exceeds the positive range of int.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("F3C4274F-7938-40ba-B763-13C31F2547D6")]
	[Flags]
	public enum InputVideoStandard
	{
		None = 0,
		Ntsc = 0x10000000,
		Pal = 0x20000000,
		Secam = 0x40000000,
		Mask = unchecked((int)0xf0000000)
	}
}
