/*
 * Lists player actions numbered 0 to 7, from AssignBox to Pause.
 */
namespace IxmeRia.Evolution.FiniteStateAutomation.PlayerAutomation
{
	public enum SmartPlayerAction
	{
		AssignBox = 0,
		Start = 1,
		Stop = 2,
		UpdateEncoder = 3,
		ClipToFile = 4,
		SeekPlayback = 5,
		UnassignBox = 6,
		Pause = 7
	}
}
