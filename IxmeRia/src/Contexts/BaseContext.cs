using System;

namespace IxmeRia.Contexts
{
    /// <summary>
    /// The state an SDK object holds and may share with others; the object owning it disposes it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class BaseContext : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
