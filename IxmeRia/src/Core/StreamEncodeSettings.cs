/*
 * Exposes a stream's encode parameters to COM clients as typed properties. The constructor fetches
 * the parameter set once from the context's SBIL object, and every property reads or writes one
 * entry of that set by property id. Integer values are cast to enums, and flags pass through
 * PropertyUtils. Apply starts an ApplyStreamEncodeSettingsRequest under the context's lock.
 * Disposal releases the parameter set through the same assignment helper the constructor uses.
 */
using System;
using System.Runtime.InteropServices;
using IxmeRia.Contexts;
using IxmeRia.Exceptions;
using IxmeRia.Utils;
using SMBridge.SBILBridge;
using SBILDefs = SMBridge.SBILBridge.Defs;
using SMBridgePropSet = SMBridge.SBILBridge.PropSet;
using SMBridgeSourcePort = SMBridge.SBILBridge.Stream;
using IxmeRia.Requests;

namespace IxmeRia.Core {
  /// <summary>
  /// With ClassInterfaceType.None no class interface is generated, so COM clients reach this object
  /// only through IStreamEncodeSettings, the default interface.
  /// </summary>
  [Guid("1721C26E-55C9-45ee-9D5F-2B77204A9237")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(COM.IStreamEncodeSettings))]
  public class StreamEncodeSettings : BaseSBILObject<SMBridgeSourcePort, StreamContext>, COM.IStreamEncodeSettings {
    /// <summary>
    /// The base constructor gets the context before the null check runs, so the check guards only
    /// the dereference that fetches the parameter set.
    /// </summary>
    internal StreamEncodeSettings(StreamContext context)
      : base(context, false) {

      if (context == null) {
        throw new ArgumentNullException();
      }

      // Fetched once here; every property below reads and writes through this one set rather than
      // asking the context again.
      EncodeSettingsPropset = context.SBILObject.GetEncodeParams();
    }

    /// <summary>
    /// Clearing through the property setter, not the field, routes the old set through
    /// TypeUtils.AssignDisposableVariable before base cleanup runs.
    /// </summary>
    protected override void DisposeManagedResources() {
      EncodeSettingsPropset = null;

      base.DisposeManagedResources();
    }
    #region Methods

    /// <summary>
    /// The running check and Start share one lock on Context.SyncRoot, so two callers cannot both
    /// see an idle request and both start one. A second Apply while one runs throws
    /// ObjectBusyException instead of queueing. The request lives on the context, so every wrapper
    /// over the same context shares this busy state.
    /// </summary>
    public void Apply() {
      lock (Context.SyncRoot) {
        if (Context.ApplyEncodeSettingsRequest.IsRunning) {
          throw new ObjectBusyException();
        }

        var request = new ApplyStreamEncodeSettingsRequest(SBILObject);
        Context.ApplyEncodeSettingsRequest.Start(request);
      }
    }

    #endregion


    #region Properties

    /// <summary>
    /// The getter casts the raw int straight to the enum with no range check, so a value the enum
    /// does not declare comes back as an undeclared enum value rather than failing.
    /// </summary>
    public StreamAudioBitrate AudioBitrate {
      get { return (StreamAudioBitrate)EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_AUDIOBITRATE); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_AUDIOBITRATE, (int)value); }
    }

    public StreamAudioType AudioType {
      get { return (StreamAudioType)EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_AUDIOTYPE); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_AUDIOTYPE, (int)value); }
    }

    public int FrameRate {
      get { return EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_FRAMERATE); }
      set { EncodeSettingsPropset.SetPropertyValue(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_FRAMERATE, value); }
    }

    public int IFrameInterval {
      get { return EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_IFRMINTRVL); }
      set { EncodeSettingsPropset.SetPropertyValue(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_IFRMINTRVL, value); }
    }

    /// <summary>
    /// The setter stores the flag as the int from PropertyUtils.BoolToSBIL rather than as a bool.
    /// </summary>
    public bool ManualMode {
      get { return EncodeSettingsPropset.GetPropertyValue<bool>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_MANUALFLAG); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_MANUALFLAG, PropertyUtils.BoolToSBIL(value)); }
    }

    public StreamEncodingType EncodingType {
      get { return (StreamEncodingType)EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_MANUALFLAG); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_MANUALFLAG, (int)value); }
    }

    public bool PrefilteringEnabled {
      get { return EncodeSettingsPropset.GetPropertyValue<bool>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_PREFILTERENABLE); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_PREFILTERENABLE, PropertyUtils.BoolToSBIL(value)); }
    }

    public int VideoBitrate {
      get { return EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEOBITRATE); }
      set { EncodeSettingsPropset.SetPropertyValue(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEOBITRATE, value); }
    }

    public StreamVideoResolution VideoResolution {
      get { return (StreamVideoResolution)EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEORES); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEORES, (int)value); }
    }

    /// <summary>
    /// Kept under its own property id, so it is read and written apart from VideoResolution.
    /// </summary>
    public StreamVideoResolution VideoResolutionWAN {
      get { return (StreamVideoResolution)EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEORESWAN2WAN); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEORESWAN2WAN, (int)value); }
    }

    public StreamVideoResolution VideoResolutionManual {
      get { return (StreamVideoResolution)EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEORESWANMANUAL); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEORESWANMANUAL, (int)value); }
    }

    public int VideoSmoothness {
      get { return EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEOSMOOTHNESS); }
      set { EncodeSettingsPropset.SetPropertyValue(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_VIDEOSMOOTHNESS, value); }
    }

    public StreamEncodeProfile Profile {
      get { return (StreamEncodeProfile)EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_WORKINGMODE); }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_WORKINGMODE, (int)value); }
    }

    /// <summary>
    /// The raw value is read as an int and cast to LanQuality without validation.
    /// </summary>
    public LanQuality HighQualityModeLAN {
      get {
        int rawValue = EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_HIGHQUALITY);
        return (LanQuality)rawValue;
      }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_HIGHQUALITY, (int)value); }
    }

    /// <summary>
    /// Uses the same LanQuality enum as the LAN mode but a separate property id, so the two
    /// settings are stored independently.
    /// </summary>
    public LanQuality HighQualityModeWAN {
      get {
        int rawValue = EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_HIGHQUALITYWAN2WAN);
        return (LanQuality)rawValue;
      }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_HIGHQUALITYWAN2WAN, (int)value); }
    }

    /// <summary>
    /// Read and write both convert through PropertyUtils, SBILToBool in the getter and BoolToSBIL
    /// in the setter, so both directions go through the same helper class.
    /// </summary>
    public bool AudioOnlyMode {
      get {
        int rawValue = EncodeSettingsPropset.GetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_AUDIOONLYCHECK);
        return PropertyUtils.SBILToBool(rawValue);
      }
      set { EncodeSettingsPropset.SetPropertyValue<int>(SBILDefs.SBILProperty.PROP_LANENCODEPARAMS_AUDIOONLYCHECK, PropertyUtils.BoolToSBIL(value)); }
    }
    /// <summary>
    /// Every assignment goes through TypeUtils.AssignDisposableVariable, both the fetch in the
    /// constructor and the null written in DisposeManagedResources.
    /// </summary>
    private SMBridgePropSet EncodeSettingsPropset {
      get { return _encodeSettingsPropset; }
      set { TypeUtils.AssignDisposableVariable(ref _encodeSettingsPropset, value); }
    }
    #endregion

    #region Private variables

    /// <summary>
    /// Holds null after DisposeManagedResources has run.
    /// </summary>
    private SMBridgePropSet _encodeSettingsPropset;

    #endregion
  }
}
