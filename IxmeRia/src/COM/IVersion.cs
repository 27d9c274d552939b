/*
 * Declares the dual COM interface for a version value: Major and Minor bytes, a 16-bit Build and
 * an int Value. It also offers cloning, comparison, equality, hashing and text.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
    [Guid("EF10AA83-9803-490a-A766-37B6C7081FF2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVersion
	{
		object Clone();
		int CompareTo(object obj);
		int CompareTo(IxmeRia.Core.Version other);
		bool Equals(IxmeRia.Core.Version other);
		string ToString();
		bool Equals(object obj);
		int GetHashCode();
		byte Major { get; set; }
		byte Minor { get; set; }
		Int16 Build { get; set; }
		int Value { get; set; }
	}
}
