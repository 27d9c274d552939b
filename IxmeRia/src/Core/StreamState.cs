/*
 * Stream states 0 to 4, from Idle to Restarting, with Unknown as -1.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("487101B0-BE2F-42e1-9488-1CA44245F219")]
	public enum StreamState
	{
		Idle = 0,
		Starting = 1,
		Started = 2,
		Stopping = 3,
		Restarting = 4,
		Unknown = -1
	}
}
