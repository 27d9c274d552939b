/*
 * Input helpers hidden from COM: they map a zero-based input index to its property id and read the
 * device's input count through PropertyUtils.
 */
using System.Runtime.InteropServices;
using SMBridge.SBILBridge;
using SMBridge.SBILBridge.Defs;

namespace IxmeRia.Utils
{
    [ComVisible(false)]
    internal static class InputUtils
    {
        internal static SBILProperty CalculateInputPropId(int index)
        {
            // The index is added to PROP_INPUT1ID: index 0 gives PROP_INPUT1ID itself, and index 2
            // gives the id two above it.
            return (SBILProperty)((int)SBILProperty.PROP_INPUT1ID + index);
        }

        internal static int GetInputCount(Device device)
        {
            return PropertyUtils.GetPropertyValue<int>(device, SBILProperty.PROP_INPUT_COUNT);
        }
    }
}
