/*
 * Automation status values: Idle 0, Reset 1, Rollback 2 and Working 3.
 */
namespace IxmeRia.Evolution.FiniteStateAutomation
{
	public enum Status
	{
		Idle = 0,
		Reset = 1,
		Rollback = 2,
		Working = 3,
	}
}
