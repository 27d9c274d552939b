/*
 * Declares the dual COM interface for a web request error: a numeric status code, its status text
 * and a message.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
	[Guid("9FC3F080-B626-4795-9505-665F67C17F32"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IWebRequestError
	{
		int StatusCode { get; }
		String StatusString { get; }
		String Message { get; }
	}
}
