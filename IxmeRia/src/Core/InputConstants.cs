/*
 * Sentinel values: 9999 marks an undefined IR code, and -1 marks default video settings and
 * volume.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("721E8EEC-BBF2-494d-9D71-74CF4C6186B5")]
	public enum InputConstants
	{
		IrCodeUndefinedValue = 9999,
		VideoSettingsDefaultValue = -1,
		VolumeDefaultValue = -1,
	}
}
