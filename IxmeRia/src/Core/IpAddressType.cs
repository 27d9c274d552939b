/*
 * Lists address modes; the values are not in declaration order, since Static is 3 and DHCP is 2.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("046b9e49-a53b-4f8a-b535-78bcd3c0d86b")]
	public enum IpAddressType
	{
		Default = 1,
		Static = 3,
		DHCP = 2,
	};
}
