/*
 * Wraps one bridge core, built from an optional ini path, and exposes its settings, device
 * collections, network and proxy options, and events. The constructor creates the bridge core
 * first through the base class. It then builds a logger, an event source, a finder, a context that
 * points back at that core, and several helper objects, each given its own context wrapping this
 * instance. Most properties pass straight through to bridge properties by ID via PropertyUtils.
 * Events reported through OnEvent are traced and sent on to IxmeRiaEvent subscribers. Dispose,
 * also run on process exit, saves bridge settings and then tears down the helpers before the base
 * releases the bridge.
 */
namespace IxmeRia.Core
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using log4net;
    using IxmeRia.Contexts;
    using IxmeRia.Evolution;
    using IxmeRia.Evolution.Generic;
    using IxmeRia.Requests;
    using IxmeRia.Utils;
    using SMBridge.SBILBridge;
    using SMBridge.SBILBridge.Defs;

    public class ObroTra : DisposableEntity
    {
        #region Constructors

        public ObroTra()
            : this(null)
        {
        }

        /// <summary>
        /// The bridge core is built in the base initializer from the argument as passed, so it gets
        /// null when no path is given; the default directory chosen below is used only for the
        /// logger.
        /// </summary>
        public ObroTra(string iniFilePathName)
            : base(new SBILResourceOwner(CreateSBILBridgeCore(iniFilePathName), null, null))
        {
            try
            {
                if (iniFilePathName == null)
                {
                    // With no path, the logger directory is the executing assembly's folder plus a
                    // trailing backslash, so the Substring below keeps the whole string.
                    iniFilePathName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
                }

                // Everything up to and including the last backslash is kept: "C:\app\core.ini"
                // gives "C:\app\". With no backslash, LastIndexOf returns -1, the length becomes 0
                // and the directory is the empty string.
                log = SMLog.InitLogger(MethodBase.GetCurrentMethod().DeclaringType, iniFilePathName.Substring(0, iniFilePathName.LastIndexOf('\\') + 1));
                _eventSource = new EventSource();
                _finder = new IxdarelFinder(this);
                _coreContext = new CoreContext();
                // The cast uses as, so SBILCore here is null if the resource held by
                // Implementation is not a Core. The context must be filled in before the helpers
                // below are built, because NetworkConnectionSettings reads Context.SBILCore in its
                // constructor.
                _coreContext.SBILCore = Implementation.SBILResource as Core;

                // AsyncOperationManager captures the synchronization context of the constructing
                // thread, so later asynchronous callbacks can be posted back to it.
                Context.AsyncOperation = System.ComponentModel.AsyncOperationManager.CreateOperation(this);

                Ixdareles = new IxdarelCollection(new CoreObjectContext(this));
                NetworkSettings = new NetworkConnectionSettings(new CoreObjectContext(this));
                this.serviceProxySettings = new ServicesProxySettings();
                RCDownloader = new RCDownloaderSDK(new CoreObjectContext(this));
                // Subscribing here lets the core dispose itself if the process ends while it is
                // still alive; Dispose removes this handler again.
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnProcessExit);
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so a partly built core never reaches the
                // caller; the bridge core and what was linked to it are released first.
                DiagnosticUtils.LogWarn(log, "Error constructing core: " + ex.Message);
                Implementation.Dispose();
                throw;
            }

            DiagnosticUtils.LogDebug(log, "Core constructed successfully");

        }
        #endregion

        #region Public properties

        /// <summary>
        /// Checked against disposal before the finder is returned.
        /// </summary>
        public IxdarelFinder IxdarelFinder
        {
            get
            {
                CheckForDisposing();
                return _finder;
            }
        }

        public IxdarelCollection Ixdareles
        {
            get
            {
                CheckForDisposing();
                return _ixdarelCollection;
            }

            private set
            {
                CheckForDisposing();

                // The write goes through TypeUtils instead of a plain field assignment, and
                // Dispose relies on this setter when it clears the collection.
                TypeUtils.AssignInnerDisposableVariable<IxdarelCollection>(ref _ixdarelCollection, value);
            }
        }

        /// <summary>
        /// Neither accessor checks for disposal; both go straight to the bridge property.
        /// </summary>
        public string SrsAddress
        {
            get
            {
                return PropertyUtils.GetPropertyString(SBILCore, SBILProperties.SRS_ADDR);
            }

            set
            {
                PropertyUtils.SetPropertyValue<string>(SBILCore, SBILProperties.SRS_ADDR, value);
            }
        }

        #endregion

        /// <summary>
        /// Unlike the nested network settings, these values stay in this object and are never
        /// written to the bridge.
        /// </summary>
        public class ServicesProxySettings
        {
            public ServicesProxySettings()
            {
                // Starting with empty strings keeps URL non-null, so UseProxy can read its Length
                // at once; passing a null URL to UpdateUrlNamePassword would make UseProxy throw.
                this.UpdateUrlNamePassword(string.Empty, string.Empty, string.Empty);
            }

            public void UpdateUrlNamePassword(string URLIncoming, string UserNameIncoming, string PasswordIncoming)
            {
                this.URL = URLIncoming;
                this.UserName = UserNameIncoming;
                this.Password = PasswordIncoming;
            }

            internal bool UseProxy
            {
                get
                {
                    // Any non-empty URL counts as a proxy; user name and password are not checked.
                    if (URL.Length > 0) return true;
                    return false;
                }
            }

            internal string URL { get; set; }

            internal string UserName { get; set; }

            internal string Password { get; set; }
        }

        public int SrsPort
        {
            get
            {
                return PropertyUtils.GetPropertyValue<int>(SBILCore, SBILProperties.SRS_INT_PORT);
            }

            set
            {
                PropertyUtils.SetPropertyValue<int>(SBILCore, SBILProperties.SRS_INT_PORT, value);
            }
        }

        /// <summary>
        /// Write-only: the relay URL can be set on the bridge but not read back through this class.
        /// </summary>
        public string RelayServerUrl
        {
            set
            {
                PropertyUtils.SetPropertyValue<string>(SBILCore, SBILProperties.RELAY_URL, value);
            }
        }

        #region NetworkConnectionSettings

        #region NetworkConnectionType
        /// <summary>
        /// ConnectionType below builds these values from three separate bridge properties, not from
        /// one stored number.
        /// </summary>
        public enum NetworkConnectionType
        {
            AutoDetect = 0,

            DirectConnection = 1,

            UseProxy = 2,

            UseIESettings = 3
        }
        #endregion //NetworkConnectionType

        /// <summary>
        /// The public connection type maps onto three bridge properties: the auto-detect flag, the
        /// IE-settings flag and the proxy type.
        /// </summary>
        public class NetworkConnectionSettings : BaseCoreAwareObject<CoreObjectContext>
        {
            #region TestProxyCompleted event and delegate

            [ComVisible(false)]
            public delegate void TestProxyCompletedHandler(object sender, RequestCompletedEventArgs eventArgs);

            public event TestProxyCompletedHandler TestProxyCompleted;

            #endregion

            private Core _bridgeCore;
            private TestProxyRequest _testProxyRequest;

            internal NetworkConnectionSettings(CoreObjectContext context)
                : base(context)
            {
                // The bridge core is read once, when the object is built, and cached for every
                // later property access.
                _bridgeCore = Core.Context.SBILCore;
                _proxySettings = new NetworkProxySettings(this);
            }

            #region Private Properties
            private Core BridgeCore
            {
                get { return _bridgeCore; }
            }

            private bool SBIL_UseIESettings
            {
                get
                {
                    int sbilvalue = PropertyUtils.GetPropertyValue<int>(BridgeCore, SBILProperties.SBIL_USER_IE_SETTING);
                    return PropertyUtils.SBILToBool(sbilvalue);
                }

                set
                {
                    int sbilvalue = PropertyUtils.BoolToSBIL(value);
                    PropertyUtils.SetPropertyValue<int>(BridgeCore, SBILProperties.SBIL_USER_IE_SETTING, sbilvalue);
                }
            }

            private SBILProxyType SBIL_ProxyType
            {
                get
                {
                    int sbilvalue = PropertyUtils.GetPropertyValue<int>(BridgeCore, SBILProperties.SBIL_PROXY_TYPE);
                    return (SBILProxyType)sbilvalue;
                }

                set
                {
                    PropertyUtils.SetPropertyValue<int>(BridgeCore, SBILProperties.SBIL_PROXY_TYPE, (int)value);
                }
            }

            private bool SBIL_AutoDetect
            {
                get
                {
                    int sbilvalue = PropertyUtils.GetPropertyValue<int>(BridgeCore, SBILProperties.SBIL_PROXY_AUTODETECT);
                    return PropertyUtils.SBILToBool(sbilvalue);
                }

                set
                {
                    PropertyUtils.SetPropertyValue<int>(BridgeCore, SBILProperties.SBIL_PROXY_AUTODETECT, PropertyUtils.BoolToSBIL(value));
                }
            }
            #endregion

            #region Properties

            /// <summary>
            /// The getter checks in a fixed order, so auto-detect outranks IE settings, which
            /// outrank the proxy type. For example, with both flags on, it returns AutoDetect. With
            /// both flags off, a proxy type of NoValue means DirectConnection and any other proxy
            /// type means UseProxy.
            /// </summary>
            public NetworkConnectionType ConnectionType
            {
                get
                {
                    if (SBIL_AutoDetect)
                    {
                        return NetworkConnectionType.AutoDetect;
                    }

                    if (SBIL_UseIESettings)
                    {
                        return NetworkConnectionType.UseIESettings;
                    }

                    return (SBIL_ProxyType == SBILProxyType.NoValue) ? NetworkConnectionType.DirectConnection : NetworkConnectionType.UseProxy;
                }

                set
                {
                    // AutoDetect only sets its own flag, leaving the IE flag and proxy type as
                    // they were; the getter ignores them while auto-detect is on.
                    if (value == NetworkConnectionType.AutoDetect)
                    {
                        SBIL_AutoDetect = true;
                        return;
                    }

                    SBIL_AutoDetect = false;

                    if (value == NetworkConnectionType.UseIESettings)
                    {
                        SBIL_UseIESettings = true;
                        return;
                    }

                    SBIL_UseIESettings = false;
                    // Every value other than DirectConnection reaching this point, including
                    // unnamed enum numbers, takes the proxy path.
                    if (value != NetworkConnectionType.DirectConnection)
                    {
                        // The proxy type comes from ProxySettings.ProxyType, which is held
                        // locally. It must be set before ConnectionType is set to UseProxy;
                        // changing it afterwards does not reach the bridge until this setter runs
                        // again.
                        SBIL_ProxyType = (SBILProxyType)ProxySettings.ProxyType;
                        return;
                    }

                    SBIL_ProxyType = SBILProxyType.NoValue;
                    
                }
            }
            #endregion

            /// <summary>
            /// ProxyType lives only in this object and defaults to HTTP. Every other property reads
            /// or writes the owner's bridge core directly on each access.
            /// </summary>
            public class NetworkProxySettings
            {
                private NetworkConnectionSettings _owner;
                private NetworkProxyType _proxyType;

                #region Enums

                public enum NetworkProxyType
                {
                    HTTPS = 1,

                    SOCKS = 2,

                    SOCKS4 = 3,

                    HTTP = 4
                }
                #endregion

                internal NetworkProxySettings(NetworkConnectionSettings owner)
                {
                    _owner = owner;
                    _proxyType = NetworkProxyType.HTTP;
                }

                #region Properties

                public NetworkProxyType ProxyType
                {
                    get { return _proxyType; }
                    set { _proxyType = value; }
                }

                public string ServerURL
                {
                    get
                    {
                        return PropertyUtils.GetPropertyValue<string>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_URL);
                    }

                    set
                    {
                        PropertyUtils.SetPropertyValue<string>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_URL, value);
                    }
                }

                public uint Port
                {
                    get
                    {
                        return PropertyUtils.GetPropertyValue<uint>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_PORT);
                    }

                    set
                    {
                        PropertyUtils.SetPropertyValue<uint>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_PORT, value);
                    }
                }

                public string UserID
                {
                    get
                    {
                        return PropertyUtils.GetPropertyValue<string>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_USERID);
                    }

                    set
                    {
                        PropertyUtils.SetPropertyValue<string>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_USERID, value);
                    }
                }

                public string Password
                {
                    get
                    {
                        return PropertyUtils.GetPropertyValue<string>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_PASSWORD);
                    }

                    set
                    {
                        PropertyUtils.SetPropertyValue<string>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_PASSWORD, value);
                    }
                }

                public string ConfigurationScript
                {
                    get
                    {
                        // The property ID is given as a bare number rather than a named
                        // SBILProperties entry.
                        return PropertyUtils.GetPropertyValue<string>(_owner.BridgeCore, (SBILProperty)504);
                    }
                    set
                    {
                        PropertyUtils.SetPropertyValue<string>(_owner.BridgeCore, (SBILProperty)504, value);
                    }
                }

                public bool UseConfigurationScript
                {
                    get
                    {
                        // The bridge stores the flag as an int; PropertyUtils converts it to and
                        // from bool.
                        int sbilValue = PropertyUtils.GetPropertyValue<int>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_USE_SCRIPT);
                        return PropertyUtils.SBILToBool(sbilValue);
                    }
                    set
                    {
                        int sbilValue = PropertyUtils.BoolToSBIL(value);
                        PropertyUtils.SetPropertyValue<int>(_owner.BridgeCore, SBILProperties.SBIL_PROXY_USE_SCRIPT, sbilValue); 
                    }
                }
                #endregion
            }

            private NetworkProxySettings _proxySettings;

            public NetworkProxySettings ProxySettings
            {
                get { return _proxySettings; }
            } 

            #region Test Proxy

            /// <summary>
            /// Each call builds and starts a new request against the bridge's test URL. The field
            /// keeps only the latest request, so CancelProxyTest can reach that one alone.
            /// </summary>
            public void TestProxy()
            {
                lock (this.Context.SyncRoot)
                {
                    if (_testProxyRequest != null)
                    {
                        _testProxyRequest = null;
                    }

                    _testProxyRequest = new TestProxyRequest(this.Core.Context.SBILCore, TestURL);
                    // The handler is attached before Start so that a request finishing at once
                    // still reports back.
                    _testProxyRequest.RequestCompleted += new RequestCompletedEventHandler(TestProxy_RequestCompleted);

                    _testProxyRequest.Start();
                }
            }

            public void CancelProxyTest()
            {
                lock (this.Context.SyncRoot)
                {
                    if (_testProxyRequest != null)
                    {
                        _testProxyRequest.Cancel();
                    }
                }
            }

            public string TestURL
            {
                get
                {
                    return PropertyUtils.GetPropertyValue<string>(BridgeCore, SBILProperties.SBIL_PROXY_TEST_URL);
                }
            }

            /// <summary>
            /// The disposal check runs both before and inside the lock, because the object may be
            /// disposed while this thread waits for SyncRoot. Exceptions are traced here and not
            /// passed back to the request's thread.
            /// </summary>
            private void TestProxy_RequestCompleted(object sender, RequestCompletedEventArgs eventArgs)
            {
                try
                {
                    EnsureNotDisposed();
                    lock (this.Context.SyncRoot)
                    {
                        EnsureNotDisposed();

                        TestProxyRequest testProxyTestRequest = sender as TestProxyRequest;
                        // A new delegate built from the same method and target compares equal, so
                        // this removes the handler added in TestProxy.
                        testProxyTestRequest.RequestCompleted -= new RequestCompletedEventHandler(TestProxy_RequestCompleted);
                        RaiseTestProxyCompleted(eventArgs);
                    }
                }
                catch (System.Exception ex)
                {
                    DiagnosticUtils.TraceException(this, ex);
                }
            }

            private void RaiseTestProxyCompleted(RequestCompletedEventArgs requestEventArgs)
            {
                try
                {
                    EnsureNotDisposed();
                    // The EventId tags the shared args so listeners can tell which operation
                    // finished.
                    requestEventArgs.EventId = NetworkConnectionSettingsEventId.TestProxyCompleted;
                    AsyncRaiseEvent<RequestCompletedEventArgs>(new AsyncEventHandler<RequestCompletedEventArgs>(TestProxyCompleted.Invoke), requestEventArgs);
                }
                catch (System.Exception ex)
                {
                    DiagnosticUtils.TraceException(this, ex);
                }
            }

            #endregion

        }

        /// <summary>
        /// The handler for the IxmeRiaEvent event
        /// </summary>
        [ComVisible(false)]
        public delegate void IxmeRiaEventHandler(object sender, BaseEventArgs eventData);

        /// <summary>
        /// Subscriptions are kept by the event source, so OnEvent's Raise reaches every handler
        /// added here.
        /// </summary>
        public event IxmeRiaEventHandler IxmeRiaEvent
        {
            add
            {
                _eventSource.AddSubscriber(value);
            }

            remove
            {
                _eventSource.RemoveSubscriber(value);
            }
        }
        
        /// <summary>
        /// Unlike Ixdareles and RCDownloader, this getter does not check for disposal.
        /// </summary>
        public NetworkConnectionSettings NetworkSettings
        {
            get { return _networkSettings; }
            private set { _networkSettings = value; }
        }

        public ServicesProxySettings serviceProxySettings
        {
            get { return _ServicesProxySettings; }
            private set { _ServicesProxySettings = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Settings are saved first, while the bridge core is still alive; base.Dispose comes last
        /// because it releases the bridge resource owner. Setting Ixdareles and RCDownloader to
        /// null goes through their setters, which call CheckForDisposing, so those steps must run
        /// before base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            // Removing the handler first stops OnProcessExit from calling Dispose again after this
            // explicit call.
            AppDomain.CurrentDomain.ProcessExit -= new EventHandler(OnProcessExit);
            SaveSBILSettings();
            NativeLayer.Trace.WriteInformation(0, "ObroTra.Dispose()");

            // The core context is disposed before the collection and downloader are cleared.
            _coreContext.Dispose();
            Ixdareles = null;

            this.RCDownloader = null;

            base.Dispose();
            NativeLayer.Trace.WriteInformation(0, "ObroTra.Dispose() completed");
        }

        public Firmware LoadFirmware(string filename)
        {
            // Each call builds a new Firmware with its own context holding the file name; nothing
            // is cached between calls.
            return new Firmware(new FirmwareContext(new CoreObjectContext(this), filename));
        }

        private void SaveSBILSettings()
        {
            // Settings are saved only when the bridge reports exactly "Yes"; the == comparison is
            // case-sensitive, so "yes" or "YES" skips the save.
            string strSBILSettingsEnable = PropertyUtils.GetPropertyString(SBILCore, SBILProperties.SBIL_SBL_USE_SETTINGS);

            if (strSBILSettingsEnable == "Yes")
            {
                SBILCore.SaveSBILSettings();
            }
        }

        #region Private/Internal members

        internal Core SBILCore
        {
            get
            {
                // The as cast yields null if the held resource is not a Core.
                return Implementation.SBILResource as Core;
            }
        }

        /// <summary>
        /// Static because it runs inside the base-constructor argument, before the instance exists
        /// and before instance members can be used.
        /// </summary>
        private static Core CreateSBILBridgeCore(string iniFilePathName)
        {
            return new Core(iniFilePathName);
        }

        internal CoreContext Context
        {
            get
            {
                return _coreContext;
            }
        }

        /// <summary>
        /// Any event reported here is traced at level 2 with its ID and then passed to every
        /// IxmeRiaEvent subscriber. A null eventArgs would fail when EventId is read.
        /// </summary>
        internal void OnEvent(object sender, BaseEventArgs eventArgs)
        {
            // Traces the ID of the event
            string eventId = eventArgs.EventId;
            NativeLayer.Trace.WriteInformation(2, "---- Event \"{0}\"", eventId);

            _eventSource.Raise(sender, eventArgs);
        }

        private void OnProcessExit(object sender, EventArgs e)
        {
            // The IsDisposed check prevents a second Dispose when the core was already disposed
            // before the process exit.
            if (!IsDisposed)
            {
                Dispose();
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Returns the blocker's own success flag unchanged; RestoreScreenSaver below is the
        /// counterpart call.
        /// </summary>
        public bool DisableScreenSaver()
        {
            return ScreenSaverBlocker.DisableScreenSaver();
        }

        public bool RestoreScreenSaver()
        {
            return ScreenSaverBlocker.RestoreScreenSaver();
        }

        /// <summary>
        /// Encoding and decoding share one routine, chosen by the last argument, so DecodeString
        /// must be given the same key array used to encode.
        /// </summary>
        public static string EncodeString(int[] key, string dataToEncode)
        {
            return Misc.EncodeDecodeString(key, dataToEncode, true);
        }

        public static string DecodeString(int[] key, string encodedData)
        {
            return Misc.EncodeDecodeString(key, encodedData, false);
        }

        /// <summary>
        /// Like Ixdareles: the getter checks for disposal, and the setter goes through TypeUtils,
        /// which Dispose uses when it sets this to null.
        /// </summary>
        public RCDownloaderSDK RCDownloader
        {
            get
            {
                CheckForDisposing();
                return _RCDownloader;
            }

            private set
            {
                CheckForDisposing();

                TypeUtils.AssignInnerDisposableVariable<RCDownloaderSDK>(ref _RCDownloader, value);
            }
        }

        #region Private member variables

        /// <summary>
        /// Static, so every constructor call overwrites this one logger, which is shared by all
        /// instances.
        /// </summary>
        private static ILog log;
        private IxdarelCollection _ixdarelCollection;
        private NetworkConnectionSettings _networkSettings;
        private EventSource _eventSource;
        private IxdarelFinder _finder;
        /// <summary>
        /// Shared with the helper objects through CoreObjectContext; it holds the bridge core and
        /// the async operation used to raise events.
        /// </summary>
        private CoreContext _coreContext;
        private RCDownloaderSDK _RCDownloader;
        private ServicesProxySettings _ServicesProxySettings;
        #endregion
    }
}
