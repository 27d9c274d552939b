/*
 * Profile file formats passed to profile load and save calls: none 0, INI 1 and XML 2.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("3822B668-79F1-4adf-8994-519140B4B213")]
	public enum ProfileType
	{
		profileTypeNone = 0,
		profileTypeIni,
		profileTypeXml,
	}
}
