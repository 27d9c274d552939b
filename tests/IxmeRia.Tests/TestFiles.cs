using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using IxmeRia.Core;
using Xunit;

// The tests share process-wide state (log4net, the ARP table setting, the screen saver flag).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxmeRia.Tests
{
    /// <summary>
    /// Folders, ini files and cores for the tests.
    /// </summary>
    internal static class TestFiles
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "IxmeRia.Tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A new folder holding the SDK's log configuration, as an application ships it beside its ini.
        /// </summary>
        internal static string NewFolder()
        {
            string folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ixmeRia.log.config"), Path.Combine(folder, "ixmeRia.log.config"));
            return folder;
        }

        /// <summary>
        /// Writes sdk.ini and returns its path as the SDK takes it: a Windows path, whose folder
        /// ends at the last backslash.
        /// </summary>
        internal static string WriteIni(string folder, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(folder, "sdk.ini"), lines);
            return folder + "\\sdk.ini";
        }

        /// <summary>
        /// Starts a core on a thread whose synchronization context is the given one, so its events
        /// are posted there.
        /// </summary>
        internal static ObroTra StartCore(string iniPath, SynchronizationContext context = null)
        {
            return Task.Run(() =>
            {
                SynchronizationContext.SetSynchronizationContext(context);
                return new ObroTra(iniPath);
            }).Result;
        }

        internal static T Wait<T>(TaskCompletionSource<T> result)
        {
            Assert.True(result.Task.Wait(10000), "timed out");
            return result.Task.Result;
        }

        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// An HttpListener on 127.0.0.1 answering every request with the handler.
        /// </summary>
        internal static HttpListener Serve(int port, Action<HttpListenerContext> handler)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext request;
                    try { request = listener.GetContext(); }
                    catch (Exception) { return; }
                    Task.Run(() => handler(request));
                }
            });
            return listener;
        }
    }
}
