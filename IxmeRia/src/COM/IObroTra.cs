/*
 * Declares the dual COM interface of the top-level object. It gives access to licensing, remote
 * controls, the Ixdareles collection, the SRS address and proxy settings, and firmware loading
 * from a file.
 */
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.COM
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("E95A2F45-FC4B-4ec2-B6C9-7D100168750A")]
    public interface IObroTra
    {
        LicenseAgent LicenseAgent { get; }
        
        RemoteControlCollection RemoteControls { get; }

        IxdarelCollection Ixdareles { get; }

        string SrsAddress { get; set; }

        string ProxyURL { get; }

        string ProxyPort { get; }

        string ProxyUserID { get; }

        string ProxyPassword { get; }

        Firmware LoadFirmware(string filename);

        void Dispose();
    }
}
