/*
 * Lists quality levels from Standard at 0 up to Best at 3.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("6652D354-BE62-4116-B6C7-643C4B301DA1")]
	public enum LanQuality
	{
		Standard = 0,
		Good,
		Better,
		Best
	}

}
