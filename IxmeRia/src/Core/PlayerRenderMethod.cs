/*
 * Render methods numbered 0 to 3, from Legacy to Application.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("c0e36f9c-f46f-41fd-b43a-83394caf9e2c")]
	public enum PlayerRenderMethod
	{
		Legacy = 0,
		VRM7 = 1,
		VRM9 = 2,
		Application = 3,
	}
}
