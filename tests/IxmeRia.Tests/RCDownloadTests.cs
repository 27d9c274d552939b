/*
 * Drives the remote-code downloader that the core exposes. It is configured with
 * PopulateRCParamsStrings, PopulateRCInfo and one AddOneRemoteToRCInfo call per remote, then
 * started with StartDownload, and the tests wait for RemoteDownloadFinsihed. Remote files come
 * from a local folder reached through a file URI, or from an HttpListener that holds requests so
 * cancel and a second start can be tried while a download runs. The tests check the order of
 * progress reports, version-based skipping, the error, abort and refusal results, and that a
 * marshal_context can be disposed twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using IxmeRia.Core;
using msclr.interop;
using Xunit;
using ErrorCode = IxmeRia.Core.RCDownloaderSDK.ErrorCode;
using RCStatus = IxmeRia.Core.RCDownloaderSDK.RCStatus;

namespace IxmeRia.Tests
{
    public class RCDownloadTests
    {
        /// <summary>
        /// A folder of remote files (NAME.ver holding the version, NAME.rc the codes) and its URL.
        /// </summary>
        private static string RemoteFiles(string folder, params string[] namesAndVersions)
        {
            string server = Path.Combine(folder, "server");
            Directory.CreateDirectory(server);
            // Names sit at even indexes and versions at the following odd ones, so (TV, 2.0, DVD,
            // 1.5) makes TV.ver, TV.rc, DVD.ver and DVD.rc.
            for (int i = 0; i < namesAndVersions.Length; i += 2)
            {
                File.WriteAllText(Path.Combine(server, namesAndVersions[i] + ".ver"), namesAndVersions[i + 1]);
                File.WriteAllText(Path.Combine(server, namesAndVersions[i] + ".rc"), "codes of " + namesAndVersions[i]);
            }
            // A file URI, so the downloader reads the remote files from local disk.
            return new Uri(server).AbsoluteUri;
        }

        private static void Configure(RCDownloaderSDK downloader, string folder, string url, bool ignoreVersion, params string[] namesAndVersions)
        {
            downloader.PopulateRCParamsStrings(url, Path.Combine(folder, "rc.log"));
            // Downloads land in the download folder under the remotes subfolder, which is where
            // the tests look for NAME.rc.
            downloader.PopulateRCInfo("S1234", Path.Combine(folder, "download"), "TV", "Acme", "remotes", ignoreVersion);
            for (int i = 0; i < namesAndVersions.Length; i += 2)
            {
                // The version given here is the one already held; the remote is fetched when the
                // server's version is newer or versions are ignored.
                downloader.AddOneRemoteToRCInfo(namesAndVersions[i], namesAndVersions[i + 1]);
            }
        }

        private static TaskCompletionSource<RCDownloaderEventArgsSDK> Finished(RCDownloaderSDK downloader)
        {
            TaskCompletionSource<RCDownloaderEventArgsSDK> finished = new TaskCompletionSource<RCDownloaderEventArgsSDK>();
            // Completes with the first finished event; TrySetResult ignores any later ones.
            downloader.RemoteDownloadFinsihed += (sender, e) => finished.TrySetResult(e);
            return finished;
        }

        [Fact]
        public void DownloadsTheRemoteFilesThroughTheCore()
        {
            string folder = TestFiles.NewFolder();
            string url = RemoteFiles(folder, "TV", "2.0", "DVD", "1.5");
            using (ObroTra core = TestFiles.StartCore(TestFiles.WriteIni(folder, "[SBIL]")))
            {
                RCDownloaderSDK downloader = core.RCDownloader;
                object requestor = new object();
                List<string> events = new List<string>();
                List<int> coreEvents = new List<int>();
                int finishedCount = 0;
                TaskCompletionSource<object> finishedSender = new TaskCompletionSource<object>();
                // Maps the core's own events to 0 for progress, 1 for finished and -1 for anything
                // else, so the list shows whether the core relays each downloader event.
                core.IxmeRiaEvent += (sender, e) => { lock (coreEvents) coreEvents.Add(e.EventId == IxdarelEventId.RemoteDownloadFinsihed ? 1 : e.EventId == IxdarelEventId.RemoteDownloadProgress ? 0 : -1); };
                // Tags any progress report whose status differs from GetStatus at that moment,
                // which would break the event list assert.
                downloader.RemoteDownloadProgress += (sender, e) => { lock (events) events.Add("progress " + (RCStatus)e.Status + (downloader.GetStatus() == (RCStatus)e.Status ? "" : " status differs")); };
                downloader.RemoteDownloadFinsihed += (sender, e) =>
                {
                    lock (events) events.Add("finished " + (RCStatus)e.Status + " " + e.AdditionalInfo);
                    Interlocked.Increment(ref finishedCount);
                    finishedSender.TrySetResult(sender);
                };
                // TV is held at 1.0 against 2.0 on the server, and DVD has an empty version, yet
                // both are downloaded.
                Configure(downloader, folder, url, false, "TV", "1.0", "DVD", "");

                Assert.Equal((int)ErrorCode.Success, downloader.StartDownload(requestor));

                // The finished event's sender is the requestor object that was passed to
                // StartDownload.
                Assert.Same(requestor, TestFiles.Wait(finishedSender));
                Assert.Equal(1, finishedCount);
                // One Start, two Downloading reports with two remotes, one Downloaded, then a
                // single finished event whose extra info is 100.
                Assert.Equal(new[] { "progress Start", "progress Downloading", "progress Downloading", "progress Downloaded", "finished Downloaded 100" }, events);
                Assert.Equal(RCStatus.Downloaded, downloader.GetStatus());
                Assert.Equal("codes of TV", File.ReadAllText(Path.Combine(folder, "download", "remotes", "TV.rc")));
                Assert.Equal("codes of DVD", File.ReadAllText(Path.Combine(folder, "download", "remotes", "DVD.rc")));
                // Four progress relays then one finished relay, matching the downloader's own
                // events one for one.
                Assert.Equal(new[] { 0, 0, 0, 0, 1 }, coreEvents);
                Assert.True(File.Exists(Path.Combine(folder, "rc.log")));
            }
        }

        /// <summary>
        /// Versions compare as numbers part by part; a remote that is not newer is skipped unless
        /// the version is to be ignored.
        /// </summary>
        [Theory]
        [InlineData("10.0", "9.5", false, true)]
        [InlineData("2.0", "2.0", false, false)]
        [InlineData("2.0", "2.0", true, true)]
        public void OnlyANewerRemoteIsDownloadedUnlessTheVersionIsIgnored(string available, string current, bool ignoreVersion, bool downloaded)
        {
            string folder = TestFiles.NewFolder();
            // As strings, 10.0 sorts before 9.5, so only a part-by-part numeric comparison finds
            // 10.0 newer and downloads it.
            string url = RemoteFiles(folder, "TV", available);
            using (ObroTra core = TestFiles.StartCore(null))
            {
                TaskCompletionSource<RCDownloaderEventArgsSDK> finished = Finished(core.RCDownloader);
                Configure(core.RCDownloader, folder, url, ignoreVersion, "TV", current);
                core.RCDownloader.StartDownload(this);

                // The status is Downloaded even when the remote is skipped as not newer; only the
                // file's presence tells the cases apart.
                Assert.Equal((int)RCStatus.Downloaded, TestFiles.Wait(finished).Status);
                Assert.Equal(downloaded, File.Exists(Path.Combine(folder, "download", "remotes", "TV.rc")));
            }
        }

        [Fact]
        public void DownloadFailsWhereTheFilesAreNotFound()
        {
            string folder = TestFiles.NewFolder();
            using (ObroTra core = TestFiles.StartCore(null))
            {
                TaskCompletionSource<RCDownloaderEventArgsSDK> finished = Finished(core.RCDownloader);
                // No names are given, so the server folder is empty and the files for TV are not
                // found.
                Configure(core.RCDownloader, folder, RemoteFiles(folder), false, "TV", "1.0");
                core.RCDownloader.StartDownload(this);

                Assert.Equal((int)RCStatus.Error, TestFiles.Wait(finished).Status);
                Assert.Equal(RCStatus.Error, core.RCDownloader.GetStatus());
            }
        }

        /// <summary>
        /// A host that holds each request until it is released.
        /// </summary>
        private static HttpListener SlowHost(int port, ManualResetEventSlim arrived, ManualResetEventSlim release)
        {
            // Each request signals arrived and then waits up to ten seconds for release before
            // closing the response, so the download stays in progress meanwhile.
            return TestFiles.Serve(port, request =>
            {
                arrived.Set();
                release.Wait(10000);
                request.Response.Close();
            });
        }

        [Fact]
        public void CancelStopsTheDownloadThatRuns()
        {
            string folder = TestFiles.NewFolder();
            int port = TestFiles.FreePort();
            ManualResetEventSlim arrived = new ManualResetEventSlim(), release = new ManualResetEventSlim();
            using (HttpListener host = SlowHost(port, arrived, release))
            using (ObroTra core = TestFiles.StartCore(null))
            {
                TaskCompletionSource<RCDownloaderEventArgsSDK> finished = Finished(core.RCDownloader);
                Configure(core.RCDownloader, folder, "http://127.0.0.1:" + port + "/", false, "TV", "1.0");
                core.RCDownloader.StartDownload(this);
                Assert.True(arrived.Wait(10000));

                // Cancel returns an ErrorCode directly, unlike StartDownload, which returns an
                // int.
                Assert.Equal(ErrorCode.Success, core.RCDownloader.Cancel());

                // The abort is reported through the finished event with the Aborted status.
                Assert.Equal((int)RCStatus.Aborted, TestFiles.Wait(finished).Status);
                // Released only after the Aborted result, so the held request cannot complete the
                // download first.
                release.Set();
            }
        }

        [Fact]
        public void StartIsRefusedWithoutParametersAndWhileADownloadRuns()
        {
            string folder = TestFiles.NewFolder();
            int port = TestFiles.FreePort();
            ManualResetEventSlim arrived = new ManualResetEventSlim(), release = new ManualResetEventSlim();
            using (HttpListener host = SlowHost(port, arrived, release))
            using (ObroTra core = TestFiles.StartCore(null))
            {
                RCDownloaderSDK downloader = core.RCDownloader;
                TaskCompletionSource<object> finishedSender = new TaskCompletionSource<object>();
                downloader.RemoteDownloadFinsihed += (sender, e) => finishedSender.TrySetResult(sender);
                // With nothing configured, the start is refused.
                Assert.Equal((int)ErrorCode.InvalidParamters, downloader.StartDownload(this));
                downloader.PopulateRCParamsStrings("http://127.0.0.1:" + port + "/", Path.Combine(folder, "rc.log"));
                // The URL and log path alone still do not suffice; the remote info is needed too.
                Assert.Equal((int)ErrorCode.InvalidParamters, downloader.StartDownload(this));

                Configure(downloader, folder, "http://127.0.0.1:" + port + "/", false, "TV", "1.0");
                Assert.Equal((int)ErrorCode.Success, downloader.StartDownload(this));
                Assert.True(arrived.Wait(10000));
                // A second start while the first download is held is refused.
                Assert.Equal((int)ErrorCode.ErrRequestInProgress, downloader.StartDownload("second"));

                release.Set();
                // The finished sender is the first requestor, not the refused second one.
                Assert.Same(this, TestFiles.Wait(finishedSender));
            }
        }

        /// <summary>
        /// The bridge marshals its strings through a context; disposing it again frees nothing a
        /// second time (a double free aborts the process).
        /// </summary>
        [Fact]
        public unsafe void DisposingAMarshalContextAgainFreesNothingTwice()
        {
            // The context owns the memory of the strings it marshals, so the text is copied into a
            // managed string before Dispose.
            marshal_context context = new marshal_context();
            Assert.Equal("TV", new string(context.MarshalString("TV")));

            context.Dispose();
            context.Dispose();
        }
    }
}
