/*
 * Bit flags for starting a stream, one bit each from 0x1 to 0x10, combined with OR; None is 0.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("0EC2F430-EA63-4baa-95C3-2DD68FC47CA8"), FlagsAttribute]
	public enum StreamStartFlags
	{
		None = 0x00000000,
		TransferRequest = 0x00000001,
		TransferForce = 0x00000002,
		DontFlush = 0x00000004,
		VmrNoWindowless = 0x00000008,
		BufferFlush = 0x00000010,
	}
}
