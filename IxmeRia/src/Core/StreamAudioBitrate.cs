/*
 * Allowed audio bitrates; each value equals the number in its name, so Kbps128 is 128.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("F08A271E-2B63-46ba-A007-DBDF3CE168DF")]
	public enum StreamAudioBitrate
	{
		Kbps16 = 16,
		Kbps20 = 20,
		Kbps32 = 32,
		Kbps40 = 40,
		Kbps48 = 48,
		Kbps64 = 64,
		Kbps96 = 96,
		Kbps128 = 128,
		Kbps256 = 256,
		Kbps384 = 384
	}
}
