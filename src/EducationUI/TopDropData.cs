/*
 * One queued gold popup: the gold amount and the time stamp it is grouped by.
 */
namespace EducationUI
{
	public class TopDropData
	{
		public double gold;

		public int time;
	}
}
