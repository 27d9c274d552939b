using System.Runtime.InteropServices;
using System.Text;

namespace IxmeRia.Core
{
    [ComVisible(false)]
    internal static class Misc
    {
        /// <summary>
        /// Shifts each character by the key value at its position (the key repeats): forward to
        /// encode, back to decode. An empty key leaves the text as it is.
        /// </summary>
        internal static string EncodeDecodeString(int[] key, string data, bool encode)
        {
            if (key.Length == 0)
            {
                return data;
            }

            StringBuilder result = new StringBuilder(data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                int shift = encode ? key[i % key.Length] : -key[i % key.Length];
                result.Append((char)((data[i] + shift) & 0xFFFF));
            }
            return result.ToString();
        }
    }
}
