/*
 * Specialises the generic configuration-load request for an SBIL device and its config flags.
 */
using System.Runtime.InteropServices;
using SMBridge.SBILBridge;
using IxmeRia.Evolution.Generic;

namespace IxmeRia.Requests
{
    [ComVisible(false)]
    class IxdarelLoadConfigurationRequest : LoadConfigurationRequest<SMBridge.SBILBridge.Device, SMBridge.SBILBridge.DeviceConfigFlags>
    {
        /// <summary>
        /// Passes device and flags to the base unchanged and fixes the reported status code to
        /// kSBILStatusDeviceConfiguration.
        /// </summary>
        internal IxdarelLoadConfigurationRequest(SMBridge.SBILBridge.Device sbilDevice, SMBridge.SBILBridge.DeviceConfigFlags configFlags)
            : base(sbilDevice, configFlags, SMBridge.SBILBridge.Defs.SBILStatusCode.kSBILStatusDeviceConfiguration)
        {
        }
    } // IxdarelLoadConfigurationRequest
}
