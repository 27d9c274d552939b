/*
 * Device availability: Unknown 0, Available 1 and Busy 2.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("0592F562-9D07-4434-81E9-155810D0C9F6")]
	public enum IxdarelStatus
	{
		Unknown = 0,
		Available,
		Busy
	}
}
