/*
 * Maps IR blaster versions and input device categories to string identifiers for key maps, device
 * categories and AV IR code id prefixes. Each method is a switch over an enum, with a fixed
 * default for values no case lists.
 */
using System.Runtime.InteropServices;
using IxmeRia.Core;

namespace IxmeRia.Utils
{
	[ComVisible(false)]
	static class RemoteControlUtils
	{
		public static string GetKeyMapId(IrBlasterVersion irVersion)
		{
			// Only versions missing from the switch return "Unknown"; SlingIrUnknown itself is
			// listed and maps to "UEI".
			string blasterVersionStr = "Unknown";
			// SlingIrZilog10 is the only listed version that yields "ZILOG"; every other listed
			// version yields "UEI".
			switch (irVersion)
			{
				case IrBlasterVersion.SlingIrUnknown: blasterVersionStr = "UEI"; break;
				case IrBlasterVersion.SlingIrZilog10: blasterVersionStr = "ZILOG"; break;
				case IrBlasterVersion.SlingIrUEI20: blasterVersionStr = "UEI"; break;
				case IrBlasterVersion.SlingIrUEI21: blasterVersionStr = "UEI"; break;
				case IrBlasterVersion.SlingIrWwUEI21: blasterVersionStr = "UEI"; break;
				case IrBlasterVersion.SlingIrEuUEI21: blasterVersionStr = "UEI"; break;
			}

			return blasterVersionStr;
		}

		public static string GetDeviceCategoryId(InputDeviceCategory inputDeviceType)
		{
			// Categories not listed in the switch return an empty string.
			string deviceCategoryStr = "";
			switch (inputDeviceType)
			{
				case InputDeviceCategory.Unconfigured: deviceCategoryStr = "UNCONFIGURED"; break;
				case InputDeviceCategory.Other: deviceCategoryStr = "OTHER"; break;
				case InputDeviceCategory.Satellite: deviceCategoryStr = "SATELLITE"; break;
				case InputDeviceCategory.Vcr: deviceCategoryStr = "VCR"; break;
				case InputDeviceCategory.Pvr: deviceCategoryStr = "PVR"; break;
				case InputDeviceCategory.Dvdp: deviceCategoryStr = "DVDP"; break;
				case InputDeviceCategory.Dvdr: deviceCategoryStr = "DVDR"; break;
				case InputDeviceCategory.Cd: deviceCategoryStr = "CD"; break;
				case InputDeviceCategory.CableBox: deviceCategoryStr = "CABLEBOX"; break;
				// Cable variants collapse to one id: BasicCable, DigitalCable and
				// AnalogDigitalCable all give "CABLEANT", while the three antenna kinds give
				// "ANTENNA".
				case InputDeviceCategory.BasicCable: deviceCategoryStr = "CABLEANT"; break;
				case InputDeviceCategory.AnalogAnt: deviceCategoryStr = "ANTENNA"; break;
				case InputDeviceCategory.DigitalAnt: deviceCategoryStr = "ANTENNA"; break;
				case InputDeviceCategory.DigitalCable: deviceCategoryStr = "CABLEANT"; break;
				case InputDeviceCategory.AnalogDigitalAnt: deviceCategoryStr = "ANTENNA"; break;
				case InputDeviceCategory.AnalogDigitalCable: deviceCategoryStr = "CABLEANT"; break;
			}

			return deviceCategoryStr;
		}


		public static string GetAvIrCodeIdPrefix(InputDeviceCategory inputDeviceType)
		{
			// Returns a one-character prefix or an empty string; Other, Pvr and any unlisted
			// category such as Unconfigured give "".
			string codeSet = "";
			switch (inputDeviceType)
			{
				case InputDeviceCategory.Other: codeSet = ""; break;
				case InputDeviceCategory.Satellite: codeSet = "S"; break;
				case InputDeviceCategory.Vcr: codeSet = "V"; break;
				case InputDeviceCategory.Pvr: codeSet = ""; break;
				case InputDeviceCategory.Dvdp: codeSet = "Y"; break;
				case InputDeviceCategory.Dvdr: codeSet = "R"; break;
				case InputDeviceCategory.Cd: codeSet = "D"; break;
				case InputDeviceCategory.CableBox: codeSet = "C"; break;
				// Cable kinds share "@" and antenna kinds share "#", following the grouping in
				// GetDeviceCategoryId. For example, DigitalAnt gives prefix "#" and category
				// "ANTENNA".
				case InputDeviceCategory.BasicCable: codeSet = "@"; break;
				case InputDeviceCategory.AnalogAnt: codeSet = "#"; break;
				case InputDeviceCategory.DigitalAnt: codeSet = "#"; break;
				case InputDeviceCategory.DigitalCable: codeSet = "@"; break;
				case InputDeviceCategory.AnalogDigitalAnt: codeSet = "#"; break;
				case InputDeviceCategory.AnalogDigitalCable: codeSet = "@"; break;
			}
			return codeSet;
		}
	}
}
