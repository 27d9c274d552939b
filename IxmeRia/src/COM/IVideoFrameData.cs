/*
 * Declares the dual COM interface for one video frame: width, height, bits per pixel, and a native
 * pixel pointer with its size.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.COM
{
	[Guid("680E77D3-6E1B-470a-890E-6C14134D8E9A"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVideoFrameData
	{
		int BitsPerPixel { get; }
		int Height { get; }
		int Width { get; }
		IntPtr PixelData { get; }
		int PixelDataSize { get; }
	}
}
