/*
 * Runs the box finder against two boxes described in an ini file. It covers LAN discovery, finding
 * one box on the LAN or through the SRS, deriving an unknown box's type from its MAC address,
 * timeout defaults, and cancellation when the core is disposed. StartCore also writes an ARP table
 * and points the core at it through an environment variable. The finder calls return true once an
 * operation starts, and each test then waits on a TaskCompletionSource filled by the matching
 * completion event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using IxmeRia.Core;
using IxmeRia.Evolution;
using Xunit;
using CompletionStatus = IxmeRia.Evolution.OperationCompletedEventArgs.CompletionStatus;

namespace IxmeRia.Tests
{
    public class FinderTests
    {
        /// <summary>
        /// Finder IDs of the two boxes; FindOnLAN and FindOnSRS look boxes up by these.
        /// </summary>
        private const string LivingRoomId = "0123456789ABCDEF";
        private const string DenId = "FEDCBA9876543210";

        /// <summary>
        /// Two simulated boxes: the living room's type is given; the den's is Unknown, to be found
        /// from its MAC address in the ARP table.
        /// </summary>
        private static ObroTra StartCore(string denMacAddress)
        {
            string folder = TestFiles.NewFolder();
            string arpTable = Path.Combine(folder, "arp");
            // Header row only. With a null MAC address the den has no ARP entry and its type stays
            // Unknown, as the last theory case expects.
            List<string> arpEntries = new List<string> { "IP address       HW type     Flags       HW address            Mask     Device" };
            if (denMacAddress != null)
                arpEntries.Add("127.0.0.3        0x1         0x2         " + denMacAddress + "     *        lo");
            File.WriteAllLines(arpTable, arpEntries);
            // The variable is process-wide, so each StartCore call replaces the table. xUnit runs
            // the tests of one class one after another, so they do not overwrite each other's
            // table mid-test.
            Environment.SetEnvironmentVariable("IXMERIA_ARP_TABLE", arpTable);

            // Each section is one simulated box; the den's type ID -1 leaves its type Unknown. The
            // flag values are what the IsUnconfigured to IsStreaming asserts check.
            ObroTra core = TestFiles.StartCore(TestFiles.WriteIni(folder,
                "[SBIL]",
                "[Living room]",
                "DoctorSBIFinderID=" + LivingRoomId, "DoctorSBIName=Living room", "DoctorSBIPIPAddress=127.0.0.2", "DoctorSBIPIPPort=5001",
                "DoctorSBIPIPDoctorTypeID=1", "DoctorSBIIPDoctorFlags=9",
                "DoctorSBIUpdates=12", "DoctorSBIPingPeriod=60", "DoctorSBIRestored=1", "DoctorSBIRemoteViewing=0",
                "DoctorSBILastPingReceived=2026-12-14 10:00:00", "DoctorSBINextPingEstimated=2026-12-14 10:01:00",
                "[Den]",
                "DoctorSBIFinderID=" + DenId, "DoctorSBIName=Den", "DoctorSBIPIPAddress=127.0.0.3", "DoctorSBIPIPPort=5002",
                "DoctorSBIPIPDoctorTypeID=-1", "DoctorSBIIPDoctorFlags=6"));
            // Short timeouts keep each run brief; DefaultValueRestoresEachTimeoutsDefault expects
            // exactly these three values back.
            core.IxdarelFinder.DiscoverOnLANTimeout = 300;
            core.IxdarelFinder.FindOnLANTimeout = 100;
            core.IxdarelFinder.FindOnSRSTimeout = 100;
            return core;
        }

        [Fact]
        public void DiscoverOnLANReportsEachBoxThenCompletes()
        {
            using (ObroTra core = StartCore("00:00:00:30:00:10"))
            {
                List<IxdarelFinder.IxdarelLANInformation> discovered = new List<IxdarelFinder.IxdarelLANInformation>();
                TaskCompletionSource<DiscoverOnLANCompletedEventArgs> completed = new TaskCompletionSource<DiscoverOnLANCompletedEventArgs>();
                int discoveredBeforeCompletion = -1;
                // Handlers may run off the test thread, so the list is locked both when adding and
                // when counting.
                core.IxdarelFinder.IxdarelDiscovered += (sender, information) => { lock (discovered) discovered.Add(information); };
                core.IxdarelFinder.DiscoverOnLANCompleted += (sender, args) =>
                {
                    // Records how many boxes had been reported when completion fired, so the test
                    // can check that every discovery came before it.
                    lock (discovered) discoveredBeforeCompletion = discovered.Count;
                    completed.TrySetResult(args);
                };

                Assert.True(core.IxdarelFinder.DiscoverOnLAN());

                DiscoverOnLANCompletedEventArgs result = TestFiles.Wait(completed);
                Assert.Equal(CompletionStatus.Succeeded, result.Status);
                Assert.Equal(2, discoveredBeforeCompletion);
                // The completion arguments carry the same boxes, in the same order, as the
                // discovery events.
                Assert.Equal(discovered, result.Ixdareles);

                // The indexes assume the living room is reported before the den, matching their
                // order in the ini. The den, typed Unknown there, reads back as AV from its ARP
                // entry.
                IxdarelFinder.IxdarelLANInformation livingRoom = discovered[0], den = discovered[1];
                Assert.Equal(new object[] { "127.0.0.2", 5001, "Living room", LivingRoomId, Ixdarel.Type.Pro },
                             new object[] { livingRoom.IPAddress, livingRoom.IPPort, livingRoom.Name, livingRoom.FinderID, livingRoom.Type });
                Assert.Equal(new[] { true, false, false, true },
                             new[] { livingRoom.IsUnconfigured, livingRoom.IsWANEnabled, livingRoom.HasErrorLog, livingRoom.IsStreaming });
                Assert.Equal(new object[] { "127.0.0.3", 5002, "Den", DenId, Ixdarel.Type.AV },
                             new object[] { den.IPAddress, den.IPPort, den.Name, den.FinderID, den.Type });
                Assert.Equal(new[] { false, true, true, false },
                             new[] { den.IsUnconfigured, den.IsWANEnabled, den.HasErrorLog, den.IsStreaming });
            }
        }

        /// <summary>
        /// The Projector range is checked on the whole address first, then the ranges of its low
        /// 24 bits, then DevOnly on the whole address again.
        /// </summary>
        [Theory]
        [InlineData("00:13:b6:00:00:01", Ixdarel.Type.Projector)]
        [InlineData("00:00:00:02:3b:ff", Ixdarel.Type.Classic)]
        [InlineData("00:00:00:02:3c:00", Ixdarel.Type.Pro)]
        [InlineData("00:00:00:10:ff:ff", Ixdarel.Type.Classic15)]
        [InlineData("00:00:00:22:00:00", Ixdarel.Type.SModem)]
        [InlineData("00:00:00:37:ff:ff", Ixdarel.Type.AV)]
        [InlineData("00:00:00:38:00:00", Ixdarel.Type.Tuner)]
        [InlineData("00:00:00:76:00:00", Ixdarel.Type.DevOnly)]
        [InlineData("0a:00:00:76:00:00", Ixdarel.Type.Unknown)]
        [InlineData(null, Ixdarel.Type.Unknown)]
        public void AnUnknownBoxTakesItsTypeFromItsMACAddress(string macAddress, Ixdarel.Type type)
        {
            // Pairs such as 00:00:00:02:3b:ff (Classic) and 00:00:00:02:3c:00 (Pro) sit one apart,
            // so each range edge is tested. 0a:00:00:76:00:00 shares its low 24 bits with the
            // DevOnly case but not its whole address, so it stays Unknown.
            using (ObroTra core = StartCore(macAddress))
            {
                TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs> completed = new TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs>();
                core.IxdarelFinder.FindOnLANCompleted += (sender, args) => completed.TrySetResult(args);

                // Only the den has an Unknown type, so it is the box whose type comes from the ARP
                // table.
                Assert.True(core.IxdarelFinder.FindOnLAN(DenId));

                Assert.Equal(type, TestFiles.Wait(completed).Information.Type);
            }
        }

        [Fact]
        public void FindOnLANAndFindOnSRSReportTheBoxWithTheFinderId()
        {
            // No ARP entry is needed, because these finds only check fields taken from the ini.
            using (ObroTra core = StartCore(null))
            {
                TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs> onLAN = new TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs>();
                TaskCompletionSource<IxdarelFinder.FindOnSRSCompletedEventArgs> onSRS = new TaskCompletionSource<IxdarelFinder.FindOnSRSCompletedEventArgs>();
                core.IxdarelFinder.FindOnLANCompleted += (sender, args) => onLAN.TrySetResult(args);
                core.IxdarelFinder.FindOnSRSCompleted += (sender, args) => onSRS.TrySetResult(args);

                // Both finds are started before either is awaited, so the two lookups can be in
                // flight together.
                Assert.True(core.IxdarelFinder.FindOnLAN(DenId));
                Assert.True(core.IxdarelFinder.FindOnSRS(LivingRoomId));

                IxdarelFinder.FindOnLANCompletedEventArgs lan = TestFiles.Wait(onLAN);
                Assert.Equal(CompletionStatus.Succeeded, lan.Status);
                Assert.Equal("Den", lan.Information.Name);
                Assert.Equal(5002, lan.Information.IPPort);

                IxdarelFinder.FindOnSRSCompletedEventArgs srs = TestFiles.Wait(onSRS);
                Assert.Equal(CompletionStatus.Succeeded, srs.Status);
                // The SRS answer carries the living room's update count, ping period and remote
                // viewing setting. DoctorSBIRestored=1 reads back as periodic ping-back required,
                // and the two times come back as written.
                Assert.Equal(new object[] { "Living room", "127.0.0.2", 12, 60, false, true, "2026-12-14 10:00:00", "2026-12-14 10:01:00" },
                             new object[] { srs.Information.Name, srs.Information.IPAddress, srs.Information.NumberOfUpdates, srs.Information.PingPeriod,
                                            srs.Information.IsRemoteViewingEnabled, srs.Information.IsPeriodicPingBackRequired,
                                            srs.Information.LastUpdateDateTime, srs.Information.NextPingDateTime });
            }
        }

        [Fact]
        public void FindFailsForAFinderIdThatNoBoxHas()
        {
            using (ObroTra core = StartCore(null))
            {
                TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs> onLAN = new TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs>();
                TaskCompletionSource<IxdarelFinder.FindOnSRSCompletedEventArgs> onSRS = new TaskCompletionSource<IxdarelFinder.FindOnSRSCompletedEventArgs>();
                core.IxdarelFinder.FindOnLANCompleted += (sender, args) => onLAN.TrySetResult(args);
                core.IxdarelFinder.FindOnSRSCompleted += (sender, args) => onSRS.TrySetResult(args);

                // No box in the ini has this ID, so both lookups must end Failed with no
                // information.
                Assert.True(core.IxdarelFinder.FindOnLAN("0000000000000000"));
                Assert.True(core.IxdarelFinder.FindOnSRS("0000000000000000"));

                IxdarelFinder.FindOnLANCompletedEventArgs lan = TestFiles.Wait(onLAN);
                Assert.Equal(CompletionStatus.Failed, lan.Status);
                Assert.Null(lan.Information);
                IxdarelFinder.FindOnSRSCompletedEventArgs srs = TestFiles.Wait(onSRS);
                Assert.Equal(CompletionStatus.Failed, srs.Status);
                Assert.Null(srs.Information);

                // A run that succeeds with no box of the finder ID (null here: the boxes all have one)
                TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs> noneOfThatId = new TaskCompletionSource<IxdarelFinder.FindOnLANCompletedEventArgs>();
                // A fresh source is needed because onLAN already holds its result, and further
                // TrySetResult calls on it do nothing; the old handler stays subscribed to no
                // effect.
                core.IxdarelFinder.FindOnLANCompleted += (sender, args) => noneOfThatId.TrySetResult(args);
                // A null finder ID matches no box, since every box has one, so the run ends with
                // the IxdarelNotFound error.
                Assert.True(core.IxdarelFinder.FindOnLAN(null));
                lan = TestFiles.Wait(noneOfThatId);
                Assert.Equal(CompletionStatus.Failed, lan.Status);
                Assert.Equal(Error.ErrorID.IxdarelNotFound, lan.Error.ID);
                Assert.Null(lan.Information);
            }
        }

        [Fact]
        public void DefaultValueRestoresEachTimeoutsDefault()
        {
            using (ObroTra core = StartCore(null))
            {
                IxdarelFinder finder = core.IxdarelFinder;
                // These are the values StartCore set, not the defaults.
                Assert.Equal(new[] { 300, 100, 100 }, new[] { finder.DiscoverOnLANTimeout, finder.FindOnLANTimeout, finder.FindOnSRSTimeout });

                // Assigning the DefaultValue marker resets each timeout to its own default instead
                // of storing the marker.
                finder.DiscoverOnLANTimeout = IxdarelFinder.DefaultValue;
                finder.FindOnLANTimeout = IxdarelFinder.DefaultValue;
                finder.FindOnSRSTimeout = IxdarelFinder.DefaultValue;

                Assert.Equal(new[] { IxdarelFinder.DefaultDiscoverOnLANTimeout, IxdarelFinder.DefaultFindOnLANTimeout, IxdarelFinder.DefaultFindOnSRSTimeout },
                             new[] { finder.DiscoverOnLANTimeout, finder.FindOnLANTimeout, finder.FindOnSRSTimeout });
            }
        }

        [Fact]
        public void DisposingTheCoreCancelsTheDiscoveryThatRuns()
        {
            // Not in a using block, because the test disposes the core itself in the middle of
            // discovery.
            ObroTra core = StartCore(null);
            TaskCompletionSource<DiscoverOnLANCompletedEventArgs> completed = new TaskCompletionSource<DiscoverOnLANCompletedEventArgs>();
            core.IxdarelFinder.DiscoverOnLANCompleted += (sender, args) => completed.TrySetResult(args);
            // Far longer than the other timeouts here, so discovery is still running when Dispose
            // is called and ends Aborted, not by timing out.
            core.IxdarelFinder.DiscoverOnLANTimeout = 60000;
            Assert.True(core.IxdarelFinder.DiscoverOnLAN());

            core.Dispose();

            Assert.Equal(CompletionStatus.Aborted, TestFiles.Wait(completed).Status);
        }
    }
}
