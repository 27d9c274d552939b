/*
 * Lists input connector types, with NA as 0 and the four connectors numbered 1 to 4.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("33743549-D152-47e3-9167-383DC7E645ED")]
	public enum InputType
	{
		NA = 0,
		Coaxial = 1,
		Composite = 2,
		SVideo = 3,
		Component = 4,
	}
}
