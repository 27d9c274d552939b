using IxmeRia.Common;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
    /// <summary>
    /// Provides a set of events id.
    /// </summary>
    [ComVisible(false)]
    internal static class ChannelEventId
    {
        public static string TuningCompleted
        {
            get
            {
                // Composes the id of the TuningCompleted event.
                return _provider.MakeEventId("TuningCompleted");
            }
        }
    
        /// <summary>
        /// All channel event ids are composed with the "Channel" prefix, so they cannot collide
        /// with other classes' ids of the same name.
        /// </summary>
        private static EventIdProvider _provider = new EventIdProvider("Channel");
    }
}
