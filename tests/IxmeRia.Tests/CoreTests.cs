/*
 * Exercises the core object end to end: starting from an ini file or from none, saving settings on
 * dispose, and service settings mirrored through the finder. It also covers network and proxy
 * settings, the string encoder, the screen saver switch and firmware loading. Each test makes a
 * fresh folder and core through TestFiles, and checks the ini only after disposing, which is when
 * settings are saved. Logging is tested in an application domain of its own because it is set up
 * once per process.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using IxmeRia.Core;
using Xunit;
using ConnectionType = IxmeRia.Core.ObroTra.NetworkConnectionType;

namespace IxmeRia.Tests
{
    public class CoreTests
    {
        [Fact]
        public void CoreStartsFromItsIniAndSavesItsSettingsOnDispose()
        {
            // SBIL_SBL_USE_SETTINGS=Yes is what lets Dispose write the changed SRS address back
            // into this file.
            string ini = TestFiles.WriteIni(TestFiles.NewFolder(), "[SBIL]", "SBIL_SBL_USE_SETTINGS=Yes", "SRS_ADDR=srs.one");
            ObroTra core = TestFiles.StartCore(ini);
            Assert.Equal("srs.one", core.SrsAddress);

            core.SrsAddress = "srs.two";
            // Dispose saves the settings and then leaves the core unusable; the next two asserts
            // check both.
            core.Dispose();

            Assert.Contains("SRS_ADDR=srs.two", File.ReadAllLines(ini));
            Assert.Throws<ObjectDisposedException>(() => core.IxdarelFinder);
        }

        [Fact]
        public void DisposeLeavesTheIniAsItWasUnlessUseSettingsIsExactlyYes()
        {
            // Lowercase yes does not count as Yes, so nothing may be saved; the extra section
            // makes the byte comparison cover more than the SBIL section.
            string ini = TestFiles.WriteIni(TestFiles.NewFolder(), "[SBIL]", "SBIL_SBL_USE_SETTINGS=yes", "SRS_ADDR=srs.one", "[Box]", "DoctorSBIName=Den");
            // Raw bytes are compared, so even a rewrite with the same values but other spacing or
            // line endings would fail the test.
            byte[] before = File.ReadAllBytes(ini);

            using (ObroTra core = TestFiles.StartCore(ini))
            {
                core.SrsAddress = "srs.two";
            }

            Assert.Equal(before, File.ReadAllBytes(ini));
        }

        [Fact]
        public void CoreStartsWithoutIni()
        {
            // With no ini the SRS address stays null, yet the finder is still built.
            using (ObroTra core = TestFiles.StartCore(null))
            {
                Assert.Null(core.SrsAddress);
                Assert.NotNull(core.IxdarelFinder);
            }
        }

        /// <summary>
        /// Logging is configured once a process, so this runs in an application domain of its own.
        /// </summary>
        [Fact]
        public void StartConfiguresLoggingFromTheIniFolder()
        {
            string folder = TestFiles.NewFolder();
            string ini = TestFiles.WriteIni(folder, "[SBIL]");
            // The new domain reuses this domain's setup so it can load the same test and core
            // assemblies.
            AppDomain domain = AppDomain.CreateDomain("logging", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack takes a delegate with no arguments, so the ini path travels as domain
                // data that StartAndStopCore reads back.
                domain.SetData("ini", ini);
                domain.DoCallBack(StartAndStopCore);
            }
            finally
            {
                // Unloading in finally releases the domain, and the core that ran in it, even when
                // the callback throws.
                AppDomain.Unload(domain);
            }

            // The log is opened with read-write sharing so the read succeeds even if a writer
            // still holds the file open.
            using (StreamReader log = new StreamReader(new FileStream(Path.Combine(folder, "IxmeRia.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("IxmeRia log is initialized", log.ReadToEnd());
            }
        }

        private static void StartAndStopCore()
        {
            // Runs inside the other domain, where GetData returns the path set before DoCallBack.
            new ObroTra((string)AppDomain.CurrentDomain.GetData("ini")).Dispose();
        }

        [Fact]
        public void ServiceSettingsShareOneValueUnderTwoNames()
        {
            string ini = TestFiles.WriteIni(TestFiles.NewFolder(), "[SBIL]", "SBIL_SBL_USE_SETTINGS=Yes");
            using (ObroTra core = TestFiles.StartCore(ini))
            {
                // The value is written through the core and read back through both the core and
                // the finder; the port is then written through the finder and read through the
                // core.
                core.SrsAddress = "srs.example";
                core.SrsPort = 4242;
                Assert.Equal("srs.example", core.SrsAddress);
                Assert.Equal(4242, core.SrsPort);
                Assert.Equal("srs.example", core.IxdarelFinder.SRSAddress);
                Assert.Equal(4242, core.IxdarelFinder.SRSPort);

                core.IxdarelFinder.SRSPort = 4343;
                Assert.Equal(4343, core.SrsPort);

                // Saved under RELAY_URL when the core is disposed at the end of the using block,
                // because this ini carries the Yes flag.
                core.RelayServerUrl = "relay.example";
            }

            Assert.Contains("RELAY_URL=relay.example", File.ReadAllLines(ini));
        }

        /// <summary>
        /// Auto-detect wins over the browser's settings, and both over the proxy type; setting a
        /// value clears the flags that would win over it.
        /// </summary>
        [Theory]
        [InlineData(ConnectionType.UseIESettings, ConnectionType.AutoDetect)]
        [InlineData(ConnectionType.AutoDetect, ConnectionType.UseIESettings)]
        [InlineData(ConnectionType.UseIESettings, ConnectionType.DirectConnection)]
        [InlineData(ConnectionType.AutoDetect, ConnectionType.UseProxy)]
        public void ConnectionTypeReadsBackTheValueLastSet(ConnectionType first, ConnectionType last)
        {
            using (ObroTra core = TestFiles.StartCore(null))
            {
                core.NetworkSettings.ConnectionType = first;
                // Worked case: AutoDetect then UseIESettings must read back UseIESettings. If
                // setting UseIESettings left the AutoDetect flag on, AutoDetect would still win
                // and be read back instead.
                core.NetworkSettings.ConnectionType = last;
                Assert.Equal(last, core.NetworkSettings.ConnectionType);
            }
        }

        [Fact]
        public void ProxySettingsReadBackWhatWasWritten()
        {
            using (ObroTra core = TestFiles.StartCore(null))
            {
                ObroTra.NetworkConnectionSettings.NetworkProxySettings proxy = core.NetworkSettings.ProxySettings;
                proxy.ServerURL = "proxy.example";
                proxy.Port = 3128;
                proxy.UserID = "user";
                proxy.Password = "secret";
                proxy.ConfigurationScript = "http://proxy.example/proxy.pac";
                proxy.UseConfigurationScript = true;

                Assert.Equal("proxy.example", proxy.ServerURL);
                // Port is unsigned, hence the 3128u literal, so both sides of Assert.Equal have
                // the same type.
                Assert.Equal(3128u, proxy.Port);
                Assert.Equal("user", proxy.UserID);
                Assert.Equal("secret", proxy.Password);
                Assert.Equal("http://proxy.example/proxy.pac", proxy.ConfigurationScript);
                Assert.True(proxy.UseConfigurationScript);
            }
        }

        [Fact]
        public void DecodeGivesBackWhatEncodeHid()
        {
            int[] key = { 7, 1, 19, 4 };
            string encoded = ObroTra.EncodeString(key, "ixdarel-1234");

            Assert.NotEqual("ixdarel-1234", encoded);
            Assert.Equal("ixdarel-1234", ObroTra.DecodeString(key, encoded));
            // A key that differs in one element must not recover the text, which shows the whole
            // key takes part in the encoding.
            Assert.NotEqual("ixdarel-1234", ObroTra.DecodeString(new[] { 7, 1, 19, 5 }, encoded));
        }

        /// <summary>
        /// SystemParametersInfo action codes for reading and for setting whether the screen saver
        /// is active.
        /// </summary>
        private const uint SPI_GETSCREENSAVEACTIVE = 0x0010;
        private const uint SPI_SETSCREENSAVEACTIVE = 0x0011;

        /// <summary>
        /// The wide-character entry point; pvParam is passed by reference so the get action can
        /// write its result into an int.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfoW")]
        private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref int pvParam, uint fWinIni);

        private static bool ScreenSaverActive()
        {
            int active = 0;
            // The return value is ignored; if the call fails, active stays 0 and the screen saver
            // reads as inactive.
            SystemParametersInfo(SPI_GETSCREENSAVEACTIVE, 0, ref active, 0);
            return active != 0;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ScreenSaverIsClearedAndThenPutBackAsItWas(bool activeBefore)
        {
            int unused = 0;
            // Puts the system in a known state before the core starts, so RestoreScreenSaver has
            // that state to return to. The new value goes in uiParam, and fWinIni 0 keeps it out
            // of the user profile.
            SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, activeBefore ? 1u : 0u, ref unused, 0);
            using (ObroTra core = TestFiles.StartCore(null))
            {
                // The theory runs with the saver both on and off, so restore must bring back
                // either state rather than always enabling it.
                Assert.True(core.DisableScreenSaver());
                Assert.False(ScreenSaverActive());

                Assert.True(core.RestoreScreenSaver());
                Assert.Equal(activeBefore, ScreenSaverActive());
            }
        }

        [Fact]
        public void LoadFirmwareLoadsTheFileAndThrowsForOneThatIsMissing()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "ixdarel.fw");
            // Any few bytes do, since the test only checks that the loaded firmware data matches
            // the file byte for byte.
            File.WriteAllBytes(file, new byte[] { 0x49, 0x58, 0x01, 0x02, 0x03 });

            using (ObroTra core = TestFiles.StartCore(null))
            {
                Firmware firmware = core.LoadFirmware(file);
                Assert.Equal(File.ReadAllBytes(file), firmware.SBILObject.Data);

                // A path that does not exist makes LoadFirmware throw FileNotFoundException
                // instead of returning a firmware object.
                Assert.Throws<FileNotFoundException>(() => core.LoadFirmware(file + ".missing"));
            }
        }
    }
}
