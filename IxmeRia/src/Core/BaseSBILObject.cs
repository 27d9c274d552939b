/*
 * Extends the core-aware base with a second context-held slot for a native-layer object of type
 * TSBILObject, which is constrained to Disposable. As with Core, SBILObject throws when the slot
 * is empty and InnerSBILObject returns it as is. Both read it under the context's SyncRoot.
 */
using System;
using System.Runtime.InteropServices;
using NativeLayer;
using IxmeRia.Contexts;

namespace IxmeRia.Core
{
    [ComVisible(false)]
    public class BaseSBILObject<TSBILObject, TContext> : BaseCoreAwareObject<TContext>
        where TSBILObject : Disposable
        where TContext : SBILObjectContext<TSBILObject>, IDisposable
    {
        internal BaseSBILObject(TContext context)
            : base(context, true)
        {
        }

        internal BaseSBILObject(TContext context, bool dispose)
            : base(context, dispose)
        {
        }

        #region Properties

        #region Internal

        internal TSBILObject SBILObject
        {
            get
            {
                EnsureNotDisposed();

                TSBILObject sbilObj = InnerSBILObject;

                if (sbilObj == null)
                {
                    // An empty slot is reported here, so code that may run before the object is
                    // attached should read InnerSBILObject instead.
                    throw new InvalidOperationException("SBILObject is not available.");
                }

                return sbilObj;
            }
        }

        protected TSBILObject InnerSBILObject
        {
            get
            {
                EnsureNotDisposed();

                TSBILObject sbilObj;

                lock (Context.SyncRoot)
                {
                    sbilObj = Context.SBILObject;
                }

                return sbilObj;
            }

            // Only replaces the reference stored on the context; nothing here disposes the
            // previous object.
            set
            {
                EnsureNotDisposed();

                lock (Context.SyncRoot)
                {
                    Context.SBILObject = value;
                }
            }
        }

        #endregion

        #endregion
    }
}
