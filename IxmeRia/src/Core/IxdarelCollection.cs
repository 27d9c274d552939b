/*
 * A collection object holding only the CoreObjectContext it hands to its base.
 */
using System.Runtime.InteropServices;
using IxmeRia.Contexts;

namespace IxmeRia.Core
{
    /// <summary>
    /// The core's collection of boxes.
    /// </summary>
    [ComVisible(false)]
    public class IxdarelCollection : BaseCoreAwareObject<CoreObjectContext>
    {
        /// <summary>
        /// Internal, so only this assembly creates collections.
        /// </summary>
        internal IxdarelCollection(CoreObjectContext context)
            : base(context)
        {
        }
    }
}
