/*
 * Session states, from Disconnected at 0 through Connecting and Connected to Disconnecting at 3.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("8CB390FA-FC81-495f-9EE1-E46C24F8790B")]
	public enum IxdarelSessionStatus
	{
		Disconnected = 0,
		Connecting,
		Connected,
		Disconnecting
	}
}
