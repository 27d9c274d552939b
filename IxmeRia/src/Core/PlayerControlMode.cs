/*
 * Control modes: Off is 0, On is -1 and Auto is -2.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
    [GuidAttribute("5FA56B9D-8F20-4c17-9042-E8AE83AB4C32")]
	public enum PlayerControlMode
	{
		Off = 0,
		On = -1,
		Auto = -2,
	}
}
