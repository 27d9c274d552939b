using System.Linq;
using IxmeRia.Common;

namespace IxmeRia.Core
{
    /// <summary>
    /// Stores string identifiers for events raised from the NetworkConnectionSettings class
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal static class NetworkConnectionSettingsEventId
    {
        #region Implementation

        /// <summary>
        /// One provider scoped to "NetworkConnectionSettings" builds every identifier here, so all
        /// events from that class share the same scope.
        /// </summary>
        private static IxmeRia.Common.EventIdProvider _provider =
            new IxmeRia.Common.EventIdProvider("NetworkConnectionSettings");

        #endregion

        #region Public properties

        /// <summary>
        /// As raised by NetworkConnectionSettings
        /// </summary>
        public static string TestProxyCompleted
        {
            get
            {
                // A new identifier string is built on each read; callers compare by value rather
                // than by reference.
                return _provider.MakeEventId("TestProxyCompleted");
            }
        }

        #endregion
    }
}
