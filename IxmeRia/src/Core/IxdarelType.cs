/*
 * Lists device types: Unknown is -1, models run from 0 to 8, and Projector is 0x700. DevOnly sets
 * the top byte and needs unchecked because 0xFF000000 exceeds int.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("271CC706-2C01-4bdf-8232-6C06EBAC97D4")]
	public enum IxdarelType
	{
		Unknown = -1,

		Classic = 0x00000000,
		Pro = 0x00000001,
		Version15 = 0x00000002,
		Av = 0x00000003,
		Tuner = 0x00000004,
		Version16 = 0x00000005,
		SModem = 0x00000006,      
		Solo = 0x00000007,
		ProHD = 0x00000008,
		Projector = 0x700,

		DevOnly = unchecked((int)0xff000000),
	}

}
