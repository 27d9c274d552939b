/*
 * Tests the core's proxy test. TestProxy requests the URL named by SBIL_PROXY_TEST_URL using the
 * current network settings and reports the outcome through TestProxyCompleted. Pages are served by
 * an HttpListener from TestFiles, and one test adds a minimal HTTP proxy on a TcpListener to show
 * that the request takes the configured proxy. Other tests cover a URL nothing answers and the
 * cancelling of a test in flight. One test checks that the completion event is raised once, on the
 * synchronization context the core was started with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxmeRia.Core;
using IxmeRia.Requests;
using Xunit;
using ConnectionType = IxmeRia.Core.ObroTra.NetworkConnectionType;

namespace IxmeRia.Tests
{
    public class ProxyTests
    {
        /// <summary>
        /// Runs what is posted to it on the thread pool, with itself as the current context.
        /// </summary>
        private class PostingContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
                ThreadPool.QueueUserWorkItem(unused =>
                {
                    // Without this the pool thread would have no current context, and the
                    // handler's comparison with the test's context would fail.
                    SetSynchronizationContext(this);
                    callback(state);
                });
            }
        }

        private static ObroTra StartCore(string testUrl, SynchronizationContext context = null)
        {
            // The ini gives only the URL the proxy test fetches; the optional context is handed to
            // the core.
            return TestFiles.StartCore(TestFiles.WriteIni(TestFiles.NewFolder(), "[SBIL]", "SBIL_PROXY_TEST_URL=" + testUrl), context);
        }

        /// <summary>
        /// Callers take this before calling TestProxy, so a completion that comes quickly still
        /// lands in the source.
        /// </summary>
        private static TaskCompletionSource<RequestCompletedEventArgs> Completed(ObroTra core)
        {
            TaskCompletionSource<RequestCompletedEventArgs> completed = new TaskCompletionSource<RequestCompletedEventArgs>();
            core.NetworkSettings.TestProxyCompleted += (sender, e) => completed.TrySetResult(e);
            return completed;
        }

        [Fact]
        public void TestProxySucceedsWhenThePageAnswers()
        {
            int port = TestFiles.FreePort();
            PostingContext context = new PostingContext();
            // The page answers every request by closing an empty response, which the proxy test
            // counts as success.
            using (HttpListener page = TestFiles.Serve(port, request => request.Response.Close()))
            using (ObroTra core = StartCore("http://127.0.0.1:" + port + "/page", context))
            {
                int count = 0;
                bool onCoreContext = false;
                TaskCompletionSource<RequestCompletedEventArgs> completed = new TaskCompletionSource<RequestCompletedEventArgs>();
                core.NetworkSettings.TestProxyCompleted += (sender, e) =>
                {
                    Interlocked.Increment(ref count);
                    // Records whether the event was raised through the context the core was
                    // started with.
                    onCoreContext = SynchronizationContext.Current == context;
                    completed.TrySetResult(e);
                };
                // Direct connection, so the request goes straight to the local page.
                core.NetworkSettings.ConnectionType = ConnectionType.DirectConnection;

                core.NetworkSettings.TestProxy();

                RequestCompletedEventArgs result = TestFiles.Wait(completed);
                Assert.Equal(RequestCompletionStatus.Succeeded, result.Status);
                Assert.Equal(NetworkConnectionSettingsEventId.TestProxyCompleted, result.EventId);
                Assert.True(onCoreContext);
                // Gives a duplicate raise time to arrive; the count must still be one afterwards.
                Thread.Sleep(200);
                Assert.Equal(1, count);
            }
        }

        /// <summary>
        /// A proxy on 127.0.0.1 for one request: it fetches the request's URL from 127.0.0.1 (the
        /// page's host name is known to it alone) and answers with the page's status.
        /// </summary>
        private static TcpListener Proxy(int port, List<string> requestLines)
        {
            // Only one client is ever accepted, because the test sends a single request through
            // this proxy.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    string requestLine = reader.ReadLine();
                    lock (requestLines) requestLines.Add(requestLine);
                    // Skips the request headers up to the blank line, since the proxy does not
                    // need them.
                    while (reader.ReadLine() != "") { }

                    HttpWebRequest forward = (HttpWebRequest)WebRequest.Create(new UriBuilder(requestLine.Split(' ')[1]) { Host = "127.0.0.1" }.Uri);
                    // A null proxy makes the forward go direct, not through any system proxy.
                    forward.Proxy = null;
                    int status;
                    using (HttpWebResponse response = (HttpWebResponse)forward.GetResponse())
                    {
                        status = (int)response.StatusCode;
                    }
                    // Only the status code carries the page's answer. The reason phrase is always
                    // OK, and Connection: close ends the exchange after this reply.
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
            });
            return listener;
        }

        [Fact]
        public void TestProxyReachesThePageThroughTheProxyOfTheSettings()
        {
            int pagePort = TestFiles.FreePort(), proxyPort = TestFiles.FreePort();
            int pageRequests = 0;
            List<string> proxyRequests = new List<string>();
            string url = "http://ixmeria-test-page:" + pagePort + "/page";
            TcpListener proxy = Proxy(proxyPort, proxyRequests);
            using (HttpListener page = TestFiles.Serve(pagePort, request => { Interlocked.Increment(ref pageRequests); request.Response.Close(); }))
            using (ObroTra core = StartCore(url))
            {
                TaskCompletionSource<RequestCompletedEventArgs> completed = Completed(core);
                // Points the proxy settings at the local proxy; the connection type then selects
                // it.
                core.NetworkSettings.ProxySettings.ServerURL = "127.0.0.1";
                core.NetworkSettings.ProxySettings.Port = (uint)proxyPort;
                core.NetworkSettings.ConnectionType = ConnectionType.UseProxy;

                core.NetworkSettings.TestProxy();

                Assert.Equal(RequestCompletionStatus.Succeeded, TestFiles.Wait(completed).Status);
                // Exactly one request reached the proxy, in the absolute-URL form used for
                // proxies.
                Assert.Equal(new[] { "GET " + url + " HTTP/1.1" }, proxyRequests);
                Assert.Equal(1, pageRequests);
            }
            // Stopped after the core is disposed; the accept task has already handled its single
            // request.
            proxy.Stop();
        }

        [Fact]
        public void TestProxyFailsWhenNothingAnswers()
        {
            using (ObroTra core = StartCore("http://127.0.0.1:" + TestFiles.FreePort() + "/page"))
            {
                core.NetworkSettings.ConnectionType = ConnectionType.DirectConnection;
                // With no handler subscribed, TestProxy must still not throw; Record.Exception
                // returns null when the call completes normally.
                Assert.Null(Record.Exception(() => core.NetworkSettings.TestProxy()));

                // Subscribed only now, then a second test is run to get the Failed result from the
                // free, unanswered port.
                TaskCompletionSource<RequestCompletedEventArgs> completed = Completed(core);
                core.NetworkSettings.TestProxy();

                Assert.Equal(RequestCompletionStatus.Failed, TestFiles.Wait(completed).Status);
            }
        }

        [Fact]
        public void CancelProxyTestCancelsTheTestThatRuns()
        {
            int port = TestFiles.FreePort();
            ManualResetEventSlim arrived = new ManualResetEventSlim(), release = new ManualResetEventSlim();
            using (HttpListener page = TestFiles.Serve(port, request => { arrived.Set(); release.Wait(10000); request.Response.Close(); }))
            using (ObroTra core = StartCore("http://127.0.0.1:" + port + "/page"))
            {
                TaskCompletionSource<RequestCompletedEventArgs> completed = Completed(core);
                core.NetworkSettings.ConnectionType = ConnectionType.DirectConnection;
                core.NetworkSettings.TestProxy();
                // Waits until the page holds the request, so the cancel hits a test that is under
                // way.
                Assert.True(arrived.Wait(10000));

                core.NetworkSettings.CancelProxyTest();

                Assert.Equal(RequestCompletionStatus.Cancelled, TestFiles.Wait(completed).Status);
                // The page handler is released only after the Cancelled result, so the request
                // cannot finish first.
                release.Set();
            }
        }
    }
}
