/*
 * Lists IR blaster versions, counting 0 to 4 implicitly, then jumping to 10 for the last.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("E05EB033-B6BD-46dc-9F99-F2D769F96726")]
	public enum IrBlasterVersion
	{
		SlingIrUnknown = 0,
		SlingIrUEI20,
		SlingIrUEI21,
		SlingIrWwUEI21,
		SlingIrEuUEI21,
		SlingIrZilog10 = 10
	}

}
