/*
 * Adds an AsyncOperation slot and helpers that raise events asynchronously through
 * AsyncEventUtils, passing this object along. The slot lives on the context rather than on the
 * object, so objects sharing a context see the same AsyncOperation. Access to it is serialized on
 * the context's SyncRoot. AsyncOperation is the strict accessor; InnerAsyncOperation is the
 * lenient one that may return null.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using IxmeRia.Contexts;
using IxmeRia.Utils;

namespace IxmeRia.Core
{
    [ComVisible(false)]
    public class BaseObject<TContext> : ContextObject<TContext>, ISynchronized where TContext : SynchronizationEnabledContext
    {
        /// <summary>
        /// Owns the context by default: with dispose true, clearing the context on disposal goes
        /// through TypeUtils.AssignDisposableVariable in ContextObject.
        /// </summary>
        internal BaseObject(TContext context) : this(context, true)
        {
        }

        internal BaseObject(TContext context, bool dispose) : base(context, dispose)
        {
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
        }

        #region Methods

        #region Public

        public AsyncOperation AsyncOperation
        {
            get
            {
                EnsureNotDisposed();

                AsyncOperation asyncOp = InnerAsyncOperation;

                if (asyncOp == null)
                {
                    // Unlike the other strict accessors, a missing value raises
                    // ApplicationException rather than InvalidOperationException, so catch blocks
                    // must match this type.
                    throw new ApplicationException("AsyncOperation is not accessible.");
                }

                return asyncOp;
            }
        }

        protected AsyncOperation InnerAsyncOperation
        {
            get
            {
                AsyncOperation asyncOp;

                lock (Context.SyncRoot)
                {
                    // The disposed check runs inside the lock, after Context has already been
                    // resolved for the lock expression.
                    EnsureNotDisposed();

                    asyncOp = Context.AsyncOperation;
                }

                return asyncOp;
            }
            set
            {
                lock (Context.SyncRoot)
                {
                    EnsureNotDisposed();

                    Context.AsyncOperation = value;
                }
            }
        }

        #endregion

        #region Protected

        protected void AsyncRaiseEvent<TEventArgs>(AsyncEventHandler<TEventArgs> eventRaiser, TEventArgs eventArgs) 
            where TEventArgs : EventArgs
        {
            EnsureNotDisposed();

            // The disposed check comes first, so a disposed object fails here instead of reaching
            // AsyncEventUtils.
            AsyncEventUtils.AsyncRaiseEvent(this, eventRaiser, eventArgs);
        }

        protected void AsyncRaiseEvent<TEventArgs>(AsyncEventHandler<TEventArgs> eventRaiser, TEventArgs eventArgs, AsyncEventHandler<TEventArgs> eventCompletedHandler) 
            where TEventArgs : EventArgs
        {
            EnsureNotDisposed();

            AsyncEventUtils.AsyncRaiseEvent(this, eventRaiser, eventArgs, eventCompletedHandler);
        }

        #endregion

        #endregion
    }
}
