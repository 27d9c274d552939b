/*
 * Declares the COM-visible contract of the library: a uint enum of HRESULT values, an import of
 * the system IObjectSafety interface, and dual interfaces that expose core objects, collections
 * and event-argument objects to COM and script clients. The interfaces marked InterfaceIsIDispatch
 * are event-sink contracts. Each of their methods is a numbered dispatch member, called with the
 * sender as an IDispatch pointer and an event-argument object whose type is exposed through one of
 * the dual interfaces here. None of these types holds state or code. Clients find and bind to them
 * through the fixed GUIDs, vtable order and DispIds, so changing any of those changes the binary
 * contract that existing clients rely on.
 */
using System;
using System.Runtime.InteropServices;

namespace IxmeRia.COM
{
    /// <summary>
    /// The values are kept unsigned so that E_ABORT, whose high bit is set, fits as written. To
    /// return one through an int HRESULT, such as from the PreserveSig methods below, cast with
    /// unchecked. That cast turns E_ABORT into a negative int, which COM reads as failure, while
    /// S_OK stays 0.
    /// </summary>
    internal enum HResultConstant : uint
    {
        // ReSharper disable InconsistentNaming
        S_OK = 0x00000000,
        /// <summary>
        /// The standard COM HRESULT for an aborted operation; the values must keep their exact bit
        /// patterns, which is why the enum is based on uint.
        /// </summary>
        E_ABORT = 0x80004004
        // ReSharper restore InconsistentNaming
    }

    /// <summary>
    /// The GUID must match the system IObjectSafety interface exactly, or COM hosts will not find
    /// it through QueryInterface.
    /// </summary>
    [ComImport, Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as the int result instead of turning a failure code into
        /// an exception, so implementations report success or failure through the return value.
        /// </summary>
        [PreserveSig]
        int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);
        /// <summary>
        /// Also PreserveSig, so the outcome is the returned HRESULT, for example S_OK or E_ABORT
        /// from HResultConstant. Under the IObjectSafety standard, dwOptionSetMask selects which
        /// option bits the caller wants to change and dwEnabledOptions gives their new on or off
        /// state.
        /// </summary>
        [PreserveSig]
        int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
    }

    // -----------------------------------------------------------
    // Onboarding - Client Side
    // -----------------------------------------------------------

    [Guid("29DCA7D2-9447-4150-B979-CC79B4437338")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFirmwareUpgradeProgressEventArgs
    {
        /// <summary>
        /// EventId is the first member of every event-argument interface in this file, so a client
        /// reads it the same way from any event payload.
        /// </summary>
        string EventId { get; }
        Core.FirmwareUpgradeStatus Status { get; }
        /// <summary>
        /// Progress comes as two counts rather than a percentage, and the client computes the
        /// fraction. For example, 30 of 120 gives 25 percent. A total of zero leaves the fraction
        /// undefined.
        /// </summary>
        int ProgressCurrent { get; }
        int ProgressTotal { get; }
        string Description { get; }
    }

    [Guid("4ADC6A9D-C776-4e63-B28A-CA993AB31027")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISetWanAccessProgressEventArgs
    {
        /// <summary>
        /// This payload has only progress counts and no status member, unlike the firmware upgrade
        /// arguments above.
        /// </summary>
        string EventId { get; }
        int ProgressCurrent { get; }
        int ProgressTotal { get; }
    }

    // -----------------------------------------------------------

    [Guid("6E0EA067-BA95-4d7d-BCCB-4A646930D002")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISlingStream
    {
        /// <summary>
        /// Start takes both a device and start flags. Restart takes only flags, and CurrentIxdarel
        /// exposes the device the stream is associated with.
        /// </summary>
        void Start(IxmeRia.Core.Ixdarel ixdarel, Core.StreamStartFlags flags);
        void Restart(Core.StreamStartFlags flags);
        void Stop();
        /// <summary>
        /// ControlModeEnabled, StreamBufferCapacity and TempDirecotry are the members clients can
        /// set. Every other property of the stream is read-only.
        /// </summary>
        bool ControlModeEnabled { get; set; }
        int FileCount { get; }
        int StreamBufferCapacity { get; set; }
        int StreamDuration { get; }
        /// <summary>
        /// The property name, including its spelling, is part of the COM contract, so renaming it
        /// breaks clients.
        /// </summary>
        string TempDirecotry { get; set; }
        Core.StreamState State { get; }
        Core.StreamEncodeSettings EncodeSettings { get; }
        Core.Ixdarel CurrentIxdarel { get; }
    }

    /// <summary>
    /// Because this is an IDispatch-only sink, clients receive the events by DispId through Invoke.
    /// The numbers 1 to 3, not the method order, identify each event.
    /// </summary>
    [Guid("9F22CA43-D075-4cba-9CDA-5E9E695EE026")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISlingStreamEvents
    {
        /// <summary>
        /// The sender is marshaled as IDispatch so that script clients can call back into the
        /// raising object late-bound. All three stream events carry request-completion arguments.
        /// </summary>
        [DispId(1)]
        void StreamingStarted([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(2)]
        void StreamingStopped([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(3)]
        void EncodeSettingsApplied([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
    }

    /// <summary>
    /// Exposes only the read members of a list of accounts. No Add, Remove or indexer setter is
    /// declared, so COM clients cannot change membership through this interface.
    /// </summary>
    [Guid("3DA7ADDD-F534-484f-8CA1-2816596EB9DD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIxdarelAccountCollection
    {
        bool Contains(Core.IxdarelAccount item);
        /// <summary>
        /// In the ICollection&lt;T&gt; convention this mirrors, elements are written starting at
        /// arrayIndex. For example, a Count of 3 copied at index 2 needs an array of length at
        /// least 5.
        /// </summary>
        void CopyTo(Core.IxdarelAccount[] array, int arrayIndex);
        int IndexOf(Core.IxdarelAccount item);
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM, which lets COM and script clients enumerate
        /// the collection with For Each.
        /// </summary>
        [DispId(-4)]
        System.Collections.IEnumerator GetEnumerator();
        int Count { get; }
        bool IsReadOnly { get; }
        /// <summary>
        /// The indexer has a getter only, so elements are read by position from 0 to Count minus 1.
        /// </summary>
        Core.IxdarelAccount this[int index] { get; }
    }

    [Guid("F0DF7CEA-D6BB-41c8-BDBF-95F0E7EB5110")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIxdarelAccount
    {
        /// <summary>
        /// Name has no setter, while Description and Password can be changed by clients.
        /// </summary>
        string Name { get; }
        string Description { get; set; }
        string Password { get; set; }
    }

    // -----------------------------------------------------------
    // SDK Player plugin 
    // -----------------------------------------------------------

    [Guid("6CE881EE-BAD3-40c1-B052-08DFF68B7B2C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPlayerEvents
    {
        /// <summary>
        /// DispIds 1 to 7 identify the player events. Started and ClippingFinished carry
        /// request-completion arguments with a status. The others carry base, video-frame or
        /// clipping-progress arguments.
        /// </summary>
        [DispId(1)]
        void Started([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(2)]
        void Stopped([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Core.BaseEventArgs eventArgs);
        [DispId(3)]
        void VideoFrame([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Core.VideoFrameEventArgs eventArgs);
        [DispId(4)]
        void ClippingStarted([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Core.BaseEventArgs eventArgs);
        [DispId(5)]
        void ClippingFinished([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(6)]
        void ClippingProgress([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Core.ClippingProgressEventArgs eventArgs);
        [DispId(7)]
        void PlaybackPositionChanged([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Core.BaseEventArgs eventArgs);
    }

    [Guid("8A1D8C6A-188C-43d0-AD2B-2D5251F0EBAC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProgramInfo
    {
        /// <summary>
        /// AudioInformation is typed object, so the contract does not fix its concrete type and
        /// late-bound clients find it out at run time.
        /// </summary>
        object AudioInformation { get; }
        bool IsEncrypted { get; }
        string ProgramName { get; }
        int ProgramNumber { get; }
    }

    [Guid("76BC7F1C-9F6C-46e3-AD4F-CBA58350D936")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IInput
    {
        /// <summary>
        /// LoadConfiguration and SaveConfiguration take no arguments and return nothing.
        /// IsConfigModified is the property that reports whether the configuration has been
        /// modified.
        /// </summary>
        void LoadConfiguration();
        void SaveConfiguration();
        void SetCurrent();
        void UploadIRCodeFile(string fileUri);
        /// <summary>
        /// SendIRKey sends one key of the nested Input.IRControlKey type. SendIRKeys takes an
        /// IRControlKeySequence, the same type that SupportedIRKeys returns.
        /// </summary>
        void SendIRKey(Core.Input.IRControlKey key);
        void SendIRKeys(Core.IRControlKeySequence keys);
        bool IsCurrent { get; }
        bool IsConfigModified { get; }
        bool IsSybeTiaAvailable { get; }
        bool IsEPGEnabled { get; }
        bool IsDVBTSupported { get; }
        bool IsATSCSupported { get; }
        bool IsComboScanSupported { get; }
        Core.TVChannelCollection Channels { get; }
        int Brightness { get; set; }
        int Contrast { get; set; }
        /// <summary>
        /// Country, DeviceCategory, Type and VideoStandard each have a read-only companion whose
        /// name ends in String. Only the non-string member of each pair can be set, where a setter
        /// is declared at all; Type has none.
        /// </summary>
        int Country { get; set; }
        string CountryString { get; }
        string DeviceBrand { get; set; }
        string DeviceModel { get; set; }
        Core.InputDeviceCategory DeviceCategory { get; set; }
        string DeviceCategoryString { get; }
        Core.InputFlag DeviceFlags { get; }
        string DeviceId { get; }
        /// <summary>
        /// Analog and digital channel counts are separate properties.
        /// </summary>
        int ChannelsCountAnalog { get; }
        int ChannelsCountDigital { get; }
        string IRSetupCode { get; set; }
        int ChannelDigitsNumber { get; set; }
        bool ChannelNeedsEnter { get; set; }
        /// <summary>
        /// The delay between IR keys uses its own IRKeysSendDelay type rather than a plain number
        /// of milliseconds.
        /// </summary>
        Core.IRKeysSendDelay DelayBetweenIRKeys { get; set; }
        int SupportedIRKeysCount { get; }
        Core.IRControlKeySequence SupportedIRKeys { get; }
        int Hue { get; set; }
        int Saturation { get; set; }
        Core.InputType Type { get; }
        string TypeString { get; }
        Core.InputVideoStandard VideoStandard { get; set; }
        string VideoStandardString { get; }
        Core.AudioPortType AudioPort { get; set; }
        /// <summary>
        /// Left and right volume are set separately, one int per channel.
        /// </summary>
        int VolumeLeft { get; set; }
        int VolumeRight { get; set; }
        string ZipCode { get; set; }
        string LineupId { get; set; }
    }

    /// <summary>
    /// Inherits .NET interfaces for cloning, equality and ordering against Core.FinderId so managed
    /// code can compare and sort identifiers. In COM interop, a derived interface exposes only its
    /// own declared members, so COM callers reach only the members listed here.
    /// </summary>
    [Guid("F5604A1E-DA68-47ef-8991-838D0AB9B316")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFinderId: System.ICloneable, System.IEquatable<Core.FinderId>, System.IComparable<Core.FinderId>, System.IComparable
    {
        /// <summary>
        /// Assign reports through its bool result whether textId was accepted. IsNull and SetNull
        /// let a client test and clear the identifier.
        /// </summary>
        bool Assign(string textId);
        bool IsNull { get; }
        void SetNull();
        /// <summary>
        /// Declared again here so that ToString is exposed through the COM interface, since members
        /// inherited from Object are not.
        /// </summary>
        string ToString();
    }

    [Guid("A07E4B4B-E267-46b2-81B3-E471232AA1A3")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRequestCompletedEventArgs
    {
        string EventId { get; }
        IxmeRia.Requests.RequestCompletionStatus Status { get; }
        /// <summary>
        /// Result is typed object, so its concrete type depends on the request and late-bound
        /// clients inspect it at run time.
        /// </summary>
        object Result { get; }
    };

    /// <summary>
    /// ISBIL request completion generic error information.
    /// </summary>
    [Guid("D502E58D-6512-4d5a-A3FD-9BD70F1FAD31")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISBILRequestError
    {
        /// <summary>
        /// Error code reported via ISBIL.
        /// </summary>
        int ErrorCode { get; }
        /// <summary>
        /// Operation code reported via ISBIL. Only valid when OperationString is not empty.
        /// </summary>
        int OperationCode { get; }
        /// <summary>
        /// Operation identifier reported via ISBIL. Empty string if ReportError operation is not available.
        /// </summary>
        string OperationString { get; }
    }

    // -----------------------------------------------------------

    [Guid("A951B21D-8E51-4af0-8EFB-B0B62CF24C43")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IInputCollection
    {
        /// <summary>
        /// Like the account collection, this declares only read members and no way to add or remove
        /// inputs.
        /// </summary>
        bool Contains(Core.Input item);
        void CopyTo(Core.Input[] array, int arrayIndex);
        int IndexOf(Core.Input item);
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, which COM clients use for For Each enumeration over the
        /// inputs.
        /// </summary>
        [DispId(-4)]
        System.Collections.IEnumerator GetEnumerator();
        int Count { get; }
        bool IsReadOnly { get; }
        /// <summary>
        /// CurrentInput is exposed on the collection itself. The CurrentInputSwitched event below
        /// carries the input that became current.
        /// </summary>
        Core.Input CurrentInput { get; }
        Core.Input this[int index] { get; }
    }

    /// <summary>
    /// A single-event sink for the input collection, identified by DispId 1.
    /// </summary>
    [Guid("4767A848-CD36-4020-87A5-70BCDB3D2E67")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IInputCollectionEvents
    {
        /// <summary>
        /// Object and object name the same type, so this signature matches the other sink methods.
        /// </summary>
        [DispId(1)]
        void CurrentInputSwitched([MarshalAs(UnmanagedType.IDispatch)] Object sender, Core.CurrentInputSwitchedEventArgs eventArgs);
    }

    /// <summary>
    /// Each of the five input events, DispIds 1 to 5, carries request-completion arguments with a
    /// status and result.
    /// </summary>
    [Guid("0E0F3B61-E8F9-4092-8E32-3BF7465CB618")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IInputEvents
    {
        [DispId(1)]
        void ConfigurationLoaded([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(2)]
        void ConfigurationSaved([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(3)]
        void CurrentInputSelected([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(4)]
        void IRCodeFileUploaded([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
        [DispId(5)]
        void IRKeySent([MarshalAs(UnmanagedType.IDispatch)] object sender, IxmeRia.Requests.RequestCompletedEventArgs eventArgs);
    }

    [Guid("FD4B44C8-3C7C-4911-89C2-9E1749B9B674")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConfigurationStatusSetEventArgs
    {
        string EventId { get; }
        /// <summary>
        /// Carries the same status and result fields as the generic request-completion event
        /// arguments, plus the configuration status that was set.
        /// </summary>
        IxmeRia.Requests.RequestCompletionStatus Status { get; }
        object Result { get; }
        /// <summary>
        /// ConfigurationStatus has the same type that IIxdarel.SetConfigurationStatus takes as its
        /// argument.
        /// </summary>
        IxmeRia.Core.IxdarelConfigurationStatus ConfigurationStatus { get; }
    }

    // -----------------------------------------------------------

    [Guid("9F17CBF7-17D8-4a3a-A87C-D8207C0F746A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBaseEventArgs
    {
        /// <summary>
        /// The only member is EventId. The player events Stopped, ClippingStarted and
        /// PlaybackPositionChanged pass Core.BaseEventArgs.
        /// </summary>
        string EventId { get; }
    }

    // -----------------------------------------------------------

    [Guid("52B39EFA-97E1-429a-8367-7183CDB45BA4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClippingProgressEventArgs
    {
        string EventId { get; }
        /// <summary>
        /// The current and total counts work like those in the firmware and WAN progress arguments.
        /// </summary>
        int ProgressCurrent { get; }
        int ProgressTotal { get; }
        /// <summary>
        /// Offset is reported next to the current and total counts for the clip that is in
        /// progress.
        /// </summary>
        int Offset { get; }
    }

    // -----------------------------------------------------------

    [Guid("E2FEF4C3-C5C6-4f7c-866B-528C33CE357A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICurrentInputSwitchedEventArgs
    {
        /// <summary>
        /// Read EventId, Status and Result here as on IRequestCompletedEventArgs. CurrentInput then
        /// holds the newly current input.
        /// </summary>
        string EventId { get; }
        /// <summary>
        /// Mirrors the request-completion fields and adds the input that is now current.
        /// </summary>
        IxmeRia.Requests.RequestCompletionStatus Status { get; }
        object Result { get; }
        IxmeRia.Core.Input CurrentInput { get; }
    };

    // -----------------------------------------------------------

    [Guid("AE5083BB-2ECD-4544-9ADD-091395CA3BB0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceTakenoverEventArgs
    {
        /// <summary>
        /// The other party is identified by an id and an IP address, both given as text.
        /// </summary>
        string EventId { get; }
        string TakerId { get; }
        string TakerIpAddress { get; }
    }

    // -----------------------------------------------------------

    [Guid("E839A505-DE4B-425d-9F03-74F81287ACDA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDigitalTVChannel
    {
        /// <summary>
        /// Declares every member of IAnalogTVChannel plus DigitalType, ProgramInformation and
        /// SignalStrength. The two interfaces do not inherit from each other, so a change to the
        /// shared members must be made in both lists.
        /// </summary>
        IxmeRia.Core.DigitalTVChannel.DigitalChannelType DigitalType { get; }
        IxmeRia.Core.DigitalTVChannel.ProgramInfo ProgramInformation { get; }
        /// <summary>
        /// SignalStrength is a float, like Frequency.
        /// </summary>
        float SignalStrength { get; }
        int ChannelNumber { get; }
        string ChannelNumberAsString { get; }
        IxmeRia.Core.TVChannelCollection Owner { get; }
        /// <summary>
        /// Frequency is a float. TuneToFrequency takes its value in MHz, as its parameter name
        /// states.
        /// </summary>
        float Frequency { get; }
        int Index { get; }
        bool IsAlive { get; }
        bool IsDigital { get; }
        IxmeRia.Core.TVChannel.ChannelType Type { get; }
        /// <summary>
        /// SwitchTo, TuneDown, TuneUp and TuneToFrequency return a bool result instead of nothing.
        /// </summary>
        bool SwitchTo();
        bool TuneDown();
        /// <summary>
        /// The name of the parameter shows the frequency is given in MHz.
        /// </summary>
        bool TuneToFrequency(float frequencyMHz);
        bool TuneUp();
    };

    [Guid("7616E037-DD8F-4b8b-A8DE-69744D2CFD20")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAnalogTVChannel
    {
        /// <summary>
        /// Same members, in the same order, as the shared part of IDigitalTVChannel.
        /// </summary>
        int ChannelNumber { get; }
        string ChannelNumberAsString { get; }
        IxmeRia.Core.TVChannelCollection Owner { get; }
        float Frequency { get; }
        int Index { get; }
        bool IsAlive { get; }
        bool IsDigital { get; }
        IxmeRia.Core.TVChannel.ChannelType Type { get; }
        bool SwitchTo();
        bool TuneDown();
        bool TuneToFrequency(float frequencyMHz);
        bool TuneUp();
    };

    // -----------------------------------------------------------

    [Guid("6CB6E24A-4485-4f35-93DB-66FD07E8AEF1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFirmware
    {
        /// <summary>
        /// Identifies which device type and firmware type the image is for, alongside its version
        /// and date.
        /// </summary>
        IxmeRia.Core.IxdarelType IxdarelType { get; }
        IxmeRia.Core.FirmwareType FirmwareType { get; }
        int Flags { get; }
        IxmeRia.Core.Version Version { get; }
        /// <summary>
        /// As a dual-interface member, System.DateTime is marshaled to the COM DATE type.
        /// </summary>
        System.DateTime Date { get; }
        /// <summary>
        /// DataSize is exposed separately because COM clients that bind late may not read the array
        /// length directly.
        /// </summary>
        byte[] Data { get; } 
        int DataSize { get; }
    }
    
    // -----------------------------------------------------------

    [Guid("9CCCB885-C210-45da-A803-3BD7F00E96A4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIxdarel
    {
        void LoadConfiguration();
        void SaveConfiguration();
        /// <summary>
        /// The status type passed here is the one that IConfigurationStatusSetEventArgs reports
        /// back in ConfigurationStatus.
        /// </summary>
        void SetConfigurationStatus(Core.IxdarelConfigurationStatus configurationStatus);
        /// <summary>
        /// One lookup takes a directory to search and the other takes no argument, so the two
        /// differ in where they look for a candidate firmware.
        /// </summary>
        Core.Firmware GetCandidateFirmware(string firmwareDirectory);
        Core.Firmware GetCandidateFirmwareRegistry();
        /// <summary>
        /// Upgrade progress reaches the client through event arguments that carry a status and
        /// current and total progress counts.
        /// </summary>
        void UpgradeFirmware(IxmeRia.Core.Firmware firmware);
        /// <summary>
        /// WAN state is spread over several members. SetWanAccessStatus takes a bool, IsWanEnabled
        /// and IsWanAccessEnabled are read-only, and IsWanAccessConfigured is the only one that can
        /// also be set.
        /// </summary>
        void SetWanAccessStatus(bool isEnabled);
        /// <summary>
        /// Inputs and Accounts return the collection types whose COM contracts are IInputCollection
        /// and IIxdarelAccountCollection above.
        /// </summary>
        Core.InputCollection Inputs { get; }
        Core.IxdarelAccountCollection Accounts { get; }
        Core.IxdarelSession Session { get; }
        bool IsInProfile { get; set; }
        bool IsOnline { get; }
        /// <summary>
        /// String and string, and Int32 and int, are the same types, so mixing them here does not
        /// change the contract.
        /// </summary>
        String Alias { get; set; }
        IxmeRia.Core.FinderId FinderId { get; }
        String IPAddress { get; }
        Int32 Port { get; }
        bool IsLocal { get; }
        bool IsStreaming { get; }
        bool IsUnconfigured { get; }
        bool IsWanEnabled { get; }
        bool HasErrorLog { get; }
        Core.IxdarelStatus Status { get; }
        bool IsConfigurationModified { get; }
        String Name { get; set; }
        Core.IrBlasterVersion IrVersion { get; }
        string IrKeyMapId { get; }
        Core.IxdarelType Type { get; }
        string ProductIdString { get; }
        Core.Version HardwareVersion { get; }
        Core.Version FirmwareVersion { get; }
        bool IsSybeTiaSupported { get; }
        bool IsWanAccessEnabled { get; }
        bool IsWanAccessConfigured { get; set; }
        int ConnectCaps { get; }
        /// <summary>
        /// The LAN address type, address, subnet mask, gateway and port can all be set.
        /// MacAddressString is read-only.
        /// </summary>
        Core.IpAddressType LanIpAddressType { get; set; }
        string LanIPAddress { get; set; }
        string LanSubnetMask { get; set; }
        string LanDefaultGateway { get; set; }
        int LanPort { get; set; }
        string MacAddressString { get; }
        /// <summary>
        /// Router address, port and URL are settable, like the LAN settings.
        /// </summary>
        string RouterIPAddress { get; set; }
        Int32 RouterPort { get; set; }
        string RouterUrl { get; set; }
        Core.VideoLockState VideoLockState { get; }
        string StreamSessionId { get; }
    }

    [Guid("2993AAE2-9855-4cc4-AE1B-8FC9BFB1DDCF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPlayer
    {
        /// <summary>
        /// Play has no device argument, unlike ISlingStream.Start, so the device is supplied
        /// separately through SetIxdarel.
        /// </summary>
        void SetIxdarel(Core.Ixdarel device);
        void Play(IxmeRia.Core.StreamStartFlags flags);
        /// <summary>
        /// Stop returns a bool here, while ISlingStream.Stop returns nothing.
        /// </summary>
        bool Stop();
        /// <summary>
        /// Dispose is declared here so COM clients, which cannot use IDisposable, can release the
        /// player directly.
        /// </summary>
        void Dispose();
        /// <summary>
        /// Pausing is a settable property rather than a pair of methods.
        /// </summary>
        bool Paused { get; set; }
        Core.PlayerRenderMethod RenderMethod { get; set; }
        Core.PlayerState State { get; }
        Core.PlayerControlMode ControlMode { get; set; }
        bool Mute { get; set; }
        int Volume { get; set; }
        Core.PlayerAspectRatio AspectRatio { get; set; }
        bool ClosedCaptionEnabled { get; set; }
        bool LiveModeEnabled { get; set; }
        /// <summary>
        /// Stream returns the player's SlingStream, whose COM contract is ISlingStream.
        /// </summary>
        Core.SlingStream Stream { get; }
        Core.PlayerStatistics Statistics { get; }
        IxmeRia.Core.Player.PlaybackInformation PlaybackInfo { get; }
    }

    [Guid("9BFCD1C9-C844-433f-96B1-0A98443E369A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPlayerStatistics
    {
        /// <summary>
        /// Update is the only member that takes an action. Every other member is a read-only value.
        /// </summary>
        void Update();
        int AudioBitrate { get; }
        int AudioChannels { get; }
        int AudioSamplingRate { get; }
        int AverageBitrate { get; }
        int BitsPerChannel { get; }
        int FramesSkipped { get; }
        int IFrameInterval { get; }
        int PacketsProcessed { get; }
        int PlayerPlayspeed { get; }
        int PlayerPrecharged { get; }
        /// <summary>
        /// PlayerPrecharged is an int, while PlayerPrechargedPercent is a float.
        /// </summary>
        float PlayerPrechargedPercent { get; }
        int PresentationTime { get; }
        int RenderFrameRate { get; }
        /// <summary>
        /// StreamBufferSize and StreamBufferUsed are reported as two separate ints.
        /// </summary>
        int StreamBufferSize { get; }
        int StreamBufferUsed { get; }
        int StreamFrameRate { get; }
        int VideoBitrate { get; }
        int VideoHeight { get; }
        int VideoWidth { get; }
    }
}
