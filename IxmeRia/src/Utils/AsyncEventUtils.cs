using System;
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.Utils
{
    [ComVisible(false)]
    internal static class AsyncEventUtils
    {
        internal static void AsyncRaiseEvent<TEventArgs>(ISynchronized sender, AsyncEventHandler<TEventArgs> eventRaiser, TEventArgs eventArgs)
            where TEventArgs : EventArgs
        {
            AsyncRaiseEvent(sender, eventRaiser, eventArgs, null);
        }

        /// <summary>
        /// Posts the raise through the sender's AsyncOperation, so handlers run on the
        /// synchronization context the sender's operation was created on. A handler's exception
        /// is traced; eventCompletedHandler runs after the handlers either way.
        /// </summary>
        internal static void AsyncRaiseEvent<TEventArgs>(ISynchronized sender, AsyncEventHandler<TEventArgs> eventRaiser, TEventArgs eventArgs, AsyncEventHandler<TEventArgs> eventCompletedHandler)
            where TEventArgs : EventArgs
        {
            sender.AsyncOperation.Post(delegate
            {
                try
                {
                    eventRaiser(sender, eventArgs);
                }
                catch (Exception e)
                {
                    DiagnosticUtils.TraceEventHandlerException(sender, eventArgs, e);
                }

                if (eventCompletedHandler != null)
                {
                    eventCompletedHandler(sender, eventArgs);
                }
            }, null);
        }
    }
}
