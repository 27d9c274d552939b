/*
 * Holds one context for a derived class and decides whether assigning it goes through
 * TypeUtils.AssignDisposableVariable or a plain field write. The ownership flag is set at
 * construction. Disposal sets the context to default before the base class's own cleanup runs.
 * Context is the strict accessor that throws on a cleared context, while IsContextAvailable
 * reports whether one is present.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Common;
using IxmeRia.Contexts;
using IxmeRia.Utils;

namespace IxmeRia.Core
{
    [ComVisible(false)]
    public class ContextObject<T> : SynchronizedDisposableBase where T : BaseContext, IDisposable
    {
        #region Fields
        #region Private
        /// <summary>
        /// Written only through InnerContext's setter, so the ownership rule is applied on every
        /// change.
        /// </summary>
        private T _context;
        /// <summary>
        /// True when this object owns _context; read on every assignment to choose the assignment
        /// path.
        /// </summary>
        private bool _shouldDisposeContext;
        #endregion
        #endregion

        #region Constructors
        #region Internal
        internal ContextObject(T context) : this(context, true)
        {
        }

        internal ContextObject(T context, bool dispose)
        {
            // Runs before the flag is stored, so ShouldDisposeContext is still false here and the
            // initial context is written directly whatever dispose says.
            InnerContext = context;
            ShouldDisposeContext = dispose;
        }
        #endregion
        #endregion

        #region Methods
        #region Private
        protected override void DisposeManagedResources()
        {
            // Cleared before base cleanup. With ownership set, the default value goes through
            // AssignDisposableVariable; otherwise the field is simply overwritten.
            InnerContext = default(T);

            base.DisposeManagedResources();
        }
        #endregion
        #endregion

        #region Properties
        #region Internal
        /// <summary>
        /// Throws when the context has been cleared. Check IsContextAvailable first where absence is
        /// expected.
        /// </summary>
        internal T Context
        {
            get
            {
                EnsureNotDisposed();
                
                T temp = InnerContext;

                if (null == temp)
                {
                    throw new InvalidOperationException("Context is not available.");
                }

                return temp;
            }
        }

        internal bool IsContextAvailable
        {
            get 
            {
                EnsureNotDisposed();
                // Reads the raw field, so unlike Context it does not throw for a cleared context.
                return (InnerContext != null); 
            }
        }

        internal T InnerContext
        {
            get
            {
                EnsureNotDisposed();
                return _context;
            }
            private set
            {
                EnsureNotDisposed();

                if (ShouldDisposeContext)
                {
                    // Chosen only when this object owns the context, for example on disposal after
                    // being constructed with dispose true.
                    TypeUtils.AssignDisposableVariable<T>(ref _context, value);
                }
                else
                {
                    _context = value;
                }
            }
        }
        #endregion
        
        #region Private

        private bool ShouldDisposeContext
        {
            get
            {
                EnsureNotDisposed();
                return _shouldDisposeContext;
            }
            set
            {
                EnsureNotDisposed();
                _shouldDisposeContext = value;
            }
        }
        #endregion
        #endregion
    }
}
