using System;
using System.Runtime.InteropServices;

using IxmeRia.Core;

namespace IxmeRia.COM
{
	/// <summary>
	/// Dual event-argument interface. EventId and Ixdarel are read-only to COM clients.
	/// </summary>
	[Guid("D259A4E9-3E4D-4657-9CEE-E4686E897E47")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IIxdarelEventArgs
	{
		string EventId
		{
			get;
		}

		Ixdarel Ixdarel
		{
			get;
		}
	}
}
