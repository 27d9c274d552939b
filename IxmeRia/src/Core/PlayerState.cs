/*
 * Player states: Idle 0, Starting 1, Started 2 and Stopping 3.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("6E35508D-4417-4149-B6C0-698DA7319C42")]
	public enum PlayerState
	{
		Idle = 0,
		Starting,
		Started,
		Stopping,
	}
}
