using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
    /// <summary>
    /// Turns the screen saver off while video plays and back on afterwards, through the system's
    /// screen saver active flag.
    /// </summary>
    [ComVisible(false)]
    internal static class ScreenSaverBlocker
    {
        private const uint SPI_GETSCREENSAVEACTIVE = 0x0010;
        private const uint SPI_SETSCREENSAVEACTIVE = 0x0011;

        private static bool _wasActive;

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfoW")]
        private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref int pvParam, uint fWinIni);

        /// <summary>
        /// Remembers the flag, then clears it.
        /// </summary>
        public static bool DisableScreenSaver()
        {
            int active = 0;
            if (!SystemParametersInfo(SPI_GETSCREENSAVEACTIVE, 0, ref active, 0))
            {
                return false;
            }
            _wasActive = (active != 0);

            int unused = 0;
            return SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 0, ref unused, 0);
        }

        /// <summary>
        /// Puts back the flag DisableScreenSaver found.
        /// </summary>
        public static bool RestoreScreenSaver()
        {
            int unused = 0;
            return SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, _wasActive ? 1u : 0u, ref unused, 0);
        }
    }
}
