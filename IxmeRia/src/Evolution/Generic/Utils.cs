namespace IxmeRia.Evolution.Generic
{
    /// <summary>
    /// Bit-mask helper shared by the Evolution code; it has no state, so it can be called from any
    /// thread.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Whether or not the condition, 'setOfFlags & flagToTest', is met.
        /// </summary>
        /// <param name="setOfFlags">A set of flags to set.</param>
        /// <param name="flagToTest">A flag to test.</param>
        /// <returns>True if 'setOfFlags & flagToTest' is met; false otherwise.</returns>
        internal static bool IsFlagSet( int setOfFlags, int flagToTest )
        {
            // Any overlapping bit counts, so a multi-bit flagToTest is met when just one of its
            // bits is set; a zero flagToTest always gives false.
            if ( ( setOfFlags & flagToTest ) == 0 )
            {
                return false;
            }
            return true;
        }
    }
}
