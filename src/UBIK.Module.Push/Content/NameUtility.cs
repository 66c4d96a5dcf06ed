/*
 * Names of the two push meta properties, used when defining them.
 */
namespace UBIK.Push {
	internal static class NameUtility {
		public static string ISACTIVE_PROPERTY_NAME = "ISACTIVE";
		public static string ISDISMISSED_PROPERTY_NAME = "ISDISMISSED";
	}
}
