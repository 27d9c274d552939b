/*
 * Lists audio port choices; Default is 0, so RCA counts on to 1 and SPDIF to 2.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("D9A011A0-0272-479f-99E4-7888B7394246")]
	public enum AudioPortType
	{
		Default = 0,
		RCA,
		SPDIF,
	}
}
