/*
 * Crop bit flags; BothBars is 0x3, the OR of HorizBarsOnly 0x1 and VertBarsOnly 0x2.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("A01C4DE0-7A6B-4800-A5A5-6B297D27580A"), FlagsAttribute]
	public enum VideoCropMethod
	{
		None = 0x0,
		HorizBarsOnly = 0x1,
		VertBarsOnly = 0x2,
		BothBars = 0x3,
		VertBarsAnamorphic = 0x4,
	}
}
