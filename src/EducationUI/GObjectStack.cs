/*
 * Integer slots HumanNode and GoldDropNode, with Max equal to their count.
 */
namespace EducationUI {
	internal class GObjectStack {
		public static int HumanNode = 0;
		public static int GoldDropNode = 1;
		public static int Max = 2;
	}
}
