/*
 * Holds the popup classification UID; each access builds an equal Guid.
 */
using System;

namespace UBIK.Push {
	internal static class GuidUtility {
		public static Guid POPUPOBJECT_CLASSIFICATION_UID { get { return new Guid("B11F7384-76AE-4D7B-86E9-CD046C94D5CF"); } }
	}
}
