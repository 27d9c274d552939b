/*
 * Internal bit flags that combine with OR, so both set together give 3.
 */
using System;

namespace IxmeRia.COM
{
	[Flags]
	internal enum InterfaceSafeConstant
	{
		INTERFACESAFE_FOR_UNTRUSTED_CALLER = 1,
		INTERFACESAFE_FOR_UNTRUSTED_DATA = 2,
	}
}
