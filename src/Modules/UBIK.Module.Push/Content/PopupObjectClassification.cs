/*
 * Defines a fixed-UID system classification for popup objects that carries the push module's
 * active and dismissed flags.
 */
using System.Collections.Generic;

using UBIK.Kernel;
using UBIK.Kernel.Classification;

namespace UBIK.Push {
	public class PopupObjectClassification : SystemClassification {
		public PopupObjectClassification(UBIKEnvironment environment) : base(GuidUtility.POPUPOBJECT_CLASSIFICATION_UID, environment) {
			CodedNamespace = "UBIK.Push";
			CodedDescription = "Popup object classification object";
			CodedName = "SYSCLS_POPUP_OBJECT";

			// Refers to the properties by UID alone; PushMetaProperties creates both under these
			// UIDs.
			DefineMetaProperties(new List<System.Guid>() {
				PushMetaProperties.PROPERTY_UID_IS_ACTIVE,
				PushMetaProperties.PROPERTY_UID_IS_DISMISSED });
		}
	}
}
