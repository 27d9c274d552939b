/*
 * Gives context-backed objects access to an ObroTra value stored on their shared context. Reads
 * and writes go through the context's SyncRoot lock. Core turns a missing value into an exception,
 * while InnerCore lets callers see null.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Contexts;

namespace IxmeRia.Core
{
    [ComVisible(false)]
    public class BaseCoreAwareObject<TContext> : BaseObject<TContext> where TContext : BaseObjectContext, IDisposable
    {
        internal BaseCoreAwareObject(TContext context) : base(context, true)
        {
        }

        internal BaseCoreAwareObject(TContext context, bool dispose)
            : base(context, dispose)
        {
        }

        #region Properties

        #region Internal

        /// <summary>
        /// Use this where the value must exist: a null on the context raises
        /// InvalidOperationException, so callers that tolerate absence should read InnerCore.
        /// </summary>
        internal ObroTra Core
        {
            get
            {
                EnsureNotDisposed();

                ObroTra coreObj = InnerCore;

                if (coreObj == null)
                {
                    throw new InvalidOperationException("ObroTra is not available.");
                }

                return coreObj;
            }
        }

        protected ObroTra InnerCore
        {
            get
            {
                EnsureNotDisposed();

                ObroTra coreObj;

                // Context itself throws if the context has been cleared, so this can fail before
                // the lock is taken.
                lock (Context.SyncRoot)
                {
                    coreObj = Context.Core;
                }

                return coreObj;
            }

            set
            {
                EnsureNotDisposed();

                lock (Context.SyncRoot)
                {
                    Context.Core = value;
                }
            }
        }

        #endregion

        #endregion
    }
}
