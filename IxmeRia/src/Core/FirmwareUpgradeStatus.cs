/*
 * Lists firmware upgrade phases: Unknown is 0, Erasing is 1 and Writting is 2.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("CB23B514-C86F-4393-AA99-7BC89F2BD27F")]
	public enum FirmwareUpgradeStatus
	{
		Unknown = 0,
		Erasing,
		Writting,
	}
}
