using System.Runtime.InteropServices;
using IxmeRia.Contexts;

namespace IxmeRia.Core
{
    /// <summary>
    /// A firmware image loaded from a file.
    /// </summary>
    [ComVisible(false)]
    public class Firmware : BaseSBILObject<SMBridge.SBILBridge.Firmware, FirmwareContext>
    {
        internal Firmware(FirmwareContext context)
            : base(context)
        {
        }
    }
}
