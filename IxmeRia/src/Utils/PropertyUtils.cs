using System.Runtime.InteropServices;
using SMBridge.SBILBridge.Defs;

namespace IxmeRia.Utils
{
    /// <summary>
    /// Reads and writes the properties of box library objects. The library stores flags as ints:
    /// 1 for true, 0 for false.
    /// </summary>
    [ComVisible(false)]
    internal static class PropertyUtils
    {
        internal static T GetPropertyValue<T>(NativeLayer.Interface sbilObject, SBILProperty propertyId)
        {
            return sbilObject.GetPropertyValue<T>(propertyId);
        }

        internal static void SetPropertyValue<T>(NativeLayer.Interface sbilObject, SBILProperty propertyId, T value)
        {
            sbilObject.SetPropertyValue<T>(propertyId, value);
        }

        internal static string GetPropertyString(NativeLayer.Interface sbilObject, SBILProperty propertyId)
        {
            return GetPropertyValue<string>(sbilObject, propertyId);
        }

        internal static bool SBILToBool(int sbilValue)
        {
            return sbilValue != 0;
        }

        internal static int BoolToSBIL(bool value)
        {
            return value ? 1 : 0;
        }
    }
}
