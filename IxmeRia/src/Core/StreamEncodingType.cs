/*
 * Encoding modes: Automatic 0, Manual 1 and SemiAutomatic 2.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("1A8E0843-62E1-4e37-8E9D-C4D3B6BBA587")]
	public enum StreamEncodingType
	{
		Automatic = 0,
		Manual = 1,
		SemiAutomatic = 2
	}
}
