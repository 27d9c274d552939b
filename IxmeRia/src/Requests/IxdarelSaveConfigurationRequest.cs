/*
 * Save-configuration request for an SBIL device, hidden from COM, that passes the caller's config
 * flags to the generic base with PROP_IS_VALID as its status code.
 */
using System.Runtime.InteropServices;
using SMBridge.SBILBridge;
using SMBridge.SBILBridge.Defs;

namespace IxmeRia.Requests
{
    [ComVisible(false)]
    internal class IxdarelSaveConfigurationRequest : SaveConfigurationRequest<SMBridge.SBILBridge.Device, DeviceConfigFlags>
    {
        internal IxdarelSaveConfigurationRequest(Device sbilDevice, DeviceConfigFlags configFlags
            ) :
            base(sbilDevice, configFlags, SBILStatusCode.PROP_IS_VALID)
        {

        }
    }
}
