/*
 * Lists key send delay choices: Small is 0, Medium 500 and Long 1000.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("97E2910C-2FA9-40b4-8102-EFED67A7D23F")]
	public enum IRKeysSendDelay
	{
		Small = 0,
		Medium = 500,
		Long = 1000,
	}
}
