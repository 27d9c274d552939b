namespace IxmeRia.Contexts
{
    /// <summary>
    /// Holds the box library firmware loaded from the file; a file that cannot be read throws.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class FirmwareContext : SBILObjectContext<SMBridge.SBILBridge.Firmware>
    {
        internal FirmwareContext(CoreObjectContext coreContext, string fileName)
            : base(coreContext.Core)
        {
            SBILObject = new SMBridge.SBILBridge.Firmware(fileName);
        }
    }
}
