using System;
using System.Runtime.InteropServices;

namespace IxmeRia.Utils
{
    [ComVisible(false)]
    internal static class TypeUtils
    {
        /// <summary>
        /// Stores the value and disposes the one it replaces, unless it is the same object.
        /// </summary>
        internal static void AssignDisposableVariable<T>(ref T variable, T value) where T : class, IDisposable
        {
            T previous = variable;
            variable = value;

            if (previous != null && !ReferenceEquals(previous, value))
            {
                previous.Dispose();
            }
        }

        /// <summary>
        /// The same, for a field that holds an object the owner created.
        /// </summary>
        internal static void AssignInnerDisposableVariable<T>(ref T variable, T value) where T : class, IDisposable
        {
            AssignDisposableVariable<T>(ref variable, value);
        }
    }
}
