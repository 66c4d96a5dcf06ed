/*
 * Builds the module's two system meta properties under fixed UIDs in the UBIK.Push namespace: an
 * active flag and a dismissed flag, both logical and write-protected. The system definitions add
 * the returned list, and the popup classification refers to the same two UIDs.
 */
using System;

using UBIK.Kernel;

namespace UBIK.Push {
	public class PushMetaProperties {
		public static Guid PROPERTY_UID_IS_ACTIVE = new Guid("e13e778b-4c04-4145-a6c2-e9ff06179de7");
		public static Guid PROPERTY_UID_IS_DISMISSED = new Guid("14df69ef-26a3-4f69-b06e-798e180c9410");

		public const String NS_UBIK_PUSH = "UBIK.Push";

		/// <summary>
		/// Creates a fresh list with both properties on each call, the active flag first and then
		/// the dismissed flag.
		/// </summary>
		public static UBIKClassList<MetaProperty> DefineSystemMetaProperties(UBIKEnvironment environment) {
			UBIKClassList<MetaProperty> metaProps = new UBIKClassList<MetaProperty>();
			// ISACTIVE
			SystemDesignMetaProperty isActiveMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.LOGIC,
				NameUtility.ISACTIVE_PROPERTY_NAME,
				NS_UBIK_PUSH,
				PROPERTY_UID_IS_ACTIVE,
				false,
				(UInt32)SystemBitProperty.IsWriteProtected);

			metaProps.Add(isActiveMP);

			// ISDISMISSED
			SystemDesignMetaProperty isDismissedMP = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.LOGIC,
				NameUtility.ISDISMISSED_PROPERTY_NAME,
				NS_UBIK_PUSH,
				PROPERTY_UID_IS_DISMISSED,
				false,
				(UInt32)SystemBitProperty.IsWriteProtected);

			metaProps.Add(isDismissedMP);
			return metaProps;
		}
	}
}
