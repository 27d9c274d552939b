/*
 * Lists input device categories. Values 0 to 8 form one block and 20 to 25 a separate block of
 * cable and antenna kinds, leaving 9 to 19 unassigned.
 */
using System.Runtime.InteropServices;

namespace IxmeRia.Core
{
	[GuidAttribute("3447DFCC-BCF5-4e9c-ADA8-E223CB1EAE27")]
	public enum InputDeviceCategory
	{
		Unconfigured = 0,
		Other = 1,
		Satellite = 2,
		Vcr = 3,
		Pvr = 4,
		Dvdp = 5,
		Dvdr = 6,
		Cd = 7,
		CableBox = 8,
		BasicCable = 20,
		AnalogAnt = 21,
		DigitalAnt = 22,
		DigitalCable = 23,
		AnalogDigitalAnt = 24,
		AnalogDigitalCable = 25,
	}

}
