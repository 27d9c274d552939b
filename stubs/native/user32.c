/*
 * Stand-in for user32.dll's SystemParametersInfoW (the Windows user interface library), for the
 * screen saver's active flag only. The flag lives in this process and starts set, as on a
 * desktop whose screen saver is on.
 */
#include <stddef.h>

#define SPI_GETSCREENSAVEACTIVE 0x0010
#define SPI_SETSCREENSAVEACTIVE 0x0011

static int screenSaverActive = 1;

/* Returns nonzero on success, zero for an action this stand-in does not serve. */
int SystemParametersInfoW(unsigned int uiAction, unsigned int uiParam, void *pvParam, unsigned int fWinIni)
{
	(void)fWinIni;
	switch (uiAction)
	{
	case SPI_GETSCREENSAVEACTIVE:
		if (pvParam == NULL)
			return 0;
		*(int *)pvParam = screenSaverActive;
		return 1;
	case SPI_SETSCREENSAVEACTIVE:
		screenSaverActive = (uiParam != 0);
		return 1;
	default:
		return 0;
	}
}
