using IxmeRia.Core;

namespace IxmeRia.Contexts
{
    /// <summary>
    /// Context of an object that belongs to a core.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class BaseObjectContext : SynchronizationEnabledContext
    {
        private ObroTra _core;

        internal BaseObjectContext(ObroTra core)
        {
            _core = core;
        }

        internal ObroTra Core
        {
            get { return _core; }
            set { _core = value; }
        }
    }
}
