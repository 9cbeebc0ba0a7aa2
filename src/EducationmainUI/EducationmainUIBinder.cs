/*
 * BindAll registers nothing, so this package's objects keep base FairyGUI types.
 */
namespace EducationmainUI
{
	public class EducationmainUIBinder
	{
		public static void BindAll()
		{
		}
	}
}
