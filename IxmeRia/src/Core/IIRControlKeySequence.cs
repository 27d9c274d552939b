/*
 * Declares the dual COM interface for an editable, index-addressed list of IRControlKey values. It
 * has a settable capacity, a count, and add, insert, remove-at and clear operations.
 */
using System;
using System.Runtime.InteropServices;

using IxmeRia.Core.Input;

namespace IxmeRia.Core
{
	[Guid("B43868F2-B754-4ac4-B4FA-ADD8F5828E82"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IIRControlKeySequence
	{
		int Capacity { get; set; }
		int Count { get; }
		IRControlKey this[int index] { get; set; }
		void Add(IRControlKey key);
		void Clear();
		void Insert(int index, IRControlKey key);
		void RemoveAt(int index);
	}
}
