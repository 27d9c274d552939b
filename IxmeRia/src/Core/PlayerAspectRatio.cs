/*
 * Aspect ratio choices: 1 for 4:3, 2 for 16:9 and 80 for Automatic.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("6A93E713-EB87-4c33-8D5A-58A811014896")]
	public enum PlayerAspectRatio
	{
		Ratio4x3 = 1,
		Ratio16x9 = 2,
		Automatic = 80,
	}
}
