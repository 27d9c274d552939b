/*
 * Internal, COM-hidden interface exposing an AsyncOperation, which posts callbacks to its captured
 * context.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[ComVisible(false)]
	internal interface ISynchronized
	{
		AsyncOperation AsyncOperation { get; }
	}
}
