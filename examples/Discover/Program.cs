using System;
using System.IO;
using System.Threading;
using IxmeRia.Core;

namespace IxmeRia.Examples
{
    /// <summary>
    /// Starts the SDK on the ini file beside this program, finds the boxes on the LAN, prints each
    /// one and the completion status, and disposes the core.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The SDK takes a Windows path: it reads the log configuration from the ini file's
            // folder, up to the last backslash.
            string iniPath = Path.GetDirectoryName(typeof(Program).Assembly.Location) + "\\sdk.ini";

            using (ObroTra core = new ObroTra(iniPath))
            using (ManualResetEvent completed = new ManualResetEvent(false))
            {
                core.IxdarelFinder.IxdarelDiscovered += (finder, box) =>
                    Console.WriteLine("Found {0} (finder ID {1}) at {2}:{3}, type {4}", box.Name, box.FinderID, box.IPAddress, box.IPPort, box.Type);
                core.IxdarelFinder.DiscoverOnLANCompleted += (finder, result) =>
                {
                    Console.WriteLine("Discovery completed: {0}", result.Status);
                    completed.Set();
                };

                core.IxdarelFinder.DiscoverOnLANTimeout = 1000;
                core.IxdarelFinder.DiscoverOnLAN();
                completed.WaitOne();
            }
        }
    }
}
