/*
 * Generic event handler whose argument type must derive from EventArgs.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Utils
{
	[ComVisible(false)]
	public delegate void AsyncEventHandler<TEventArgs>(object sender, TEventArgs eventArgs) where TEventArgs : EventArgs;
}
