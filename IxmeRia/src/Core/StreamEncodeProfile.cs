/*
 * Content profiles numbered 0 to 5; Sitcom is an alias of Music, so both are 5.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("4944D348-ABBB-4ccd-BC3C-269013A27DD6")]
	public enum StreamEncodeProfile
	{
		Control = 0,
		Generic,
		Sports,
		Drama,
		News,
		Music,
		Sitcom = Music,
	}
}
