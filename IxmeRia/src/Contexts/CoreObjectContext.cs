using System.ComponentModel;
using IxmeRia.Core;

namespace IxmeRia.Contexts
{
    /// <summary>
    /// Context of an object the core creates. Its AsyncOperation is the core's, so the object's
    /// events reach the core's subscribers on the core's synchronization context.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CoreObjectContext : BaseObjectContext
    {
        internal CoreObjectContext(ObroTra core)
            : base(core)
        {
        }

        internal override AsyncOperation AsyncOperation
        {
            get { return Core.Context.AsyncOperation; }
        }
    }
}
