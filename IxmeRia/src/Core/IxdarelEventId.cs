using IxmeRia.Common;
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
    /// <summary>
    /// Provides the ids of the events raised for a box.
    /// </summary>
    [ComVisible(false)]
    internal static class IxdarelEventId
    {
        public static string RemoteDownloadProgress
        {
            get { return _provider.MakeEventId("RemoteDownloadProgress"); }
        }

        public static string RemoteDownloadFinsihed
        {
            get { return _provider.MakeEventId("RemoteDownloadFinsihed"); }
        }

        private static EventIdProvider _provider = new EventIdProvider("Ixdarel");
    }
}
