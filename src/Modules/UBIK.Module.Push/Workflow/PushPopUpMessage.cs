/*
 * Workflow activity that sends a popup through the push client of an enclosing push scope. Execute
 * stores the related object or its UID in per-instance variables before the base activity runs.
 * Once all children complete, the popup is built from header, text lines and style, then tagged
 * with the related UID. It is combined with the collected criteria and queued on the push client
 * under the scope's token.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.ComponentModel.Composition;

using UBIK.Injection;
using UBIK.Kernel;
using UBIK.Module.Push.Designers;
using UBIK.Service;
using UBIK.Service.DTO.V223;
using UBIK.Service.DTO.V243;

namespace UBIK.Module.Push {
	[Designer(typeof(UBIKPushActivityDesigner))]
	[UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
	[Export(typeof(IUbikPlugin))]
	[ExportMetadata("ID", "C2B60164-76C0-4237-9CF5-5044592373E9")]
	[ExportMetadata("Type", typeof(PushPopUpMessage))]
	[ExportMetadata("Name", "PushPopUpMessage")]
	[ExportMetadata("Description", "WF Activity: Push Popup Message")]
	[ExportMetadata("Version", 1)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class PushPopUpMessage : PushBase, IUbikPlugin {
		// Per-run state: implementation variables keep it per activity instance, and across persistence.
		private Variable<Guid?> m_ubikObjectUID = new Variable<Guid?>() { Default = Guid.Empty };
		private Variable<BaseClass> m_ubikObject = new Variable<BaseClass>();

		#region Properties
		[RequiredArgument]
		[OverloadGroup("ByObject")]
		[Description("The related UBIK Object")]
		[Category("Related Content")]
		public InArgument<BaseClass> UBIKObject { get; set; }

		[RequiredArgument]
		[OverloadGroup("ByUID")]
		[Description("The UID of the related UBIK Object")]
		[Category("Related Content")]
		public InArgument<Guid?> UBIKObjectUID { get; set; }

		[RequiredArgument]
		[Category("Message")]
		[Description("The header of the Popup Message")]
		public InArgument<string> Header { get; set; }

		[Category("Message")]
		[Description("The Popup Message")]
		public InArgument<string[]> TextLines { get; set; }

		/// <summary>
		/// A plain property rather than an argument, so the style is fixed when the workflow is
		/// designed.
		/// </summary>
		[Category("Message")]
		[Description("The Style of the Popup")]
		public PopUpTextStyleTypes Style { get; set; }
		#endregion

		/// <summary>
		/// Registering both as implementation variables is what lets Execute and
		/// AllChildrenCompleted Set and Get them.
		/// </summary>
		protected override void CacheMetadata(NativeActivityMetadata metadata) {
			base.CacheMetadata(metadata);
			metadata.AddImplementationVariable(m_ubikObjectUID);
			metadata.AddImplementationVariable(m_ubikObject);
		}

		protected override void Execute(NativeActivityContext context) {
			m_ubikObject.Set(context, UBIKObject.Get(context));
			// Guarded because the UID argument property may be null; the variable then keeps its
			// Guid.Empty default.
			if(UBIKObjectUID != null) {
				m_ubikObjectUID.Set(context, UBIKObjectUID.Get(context));
			}
			base.Execute(context);
		}

		/// <summary>
		/// Sends nothing when no PushClientProperty is found or it holds no client, yet Result is
		/// still set to true.
		/// </summary>
		protected override void AllChildrenCompleted(NativeActivityContext context) {
			base.AllChildrenCompleted(context);
			var pushProperty = context.Properties.Find(PushClientProperty.Name) as PushClientProperty;
			if(pushProperty != null && pushProperty.PushClient != null) {
				PushUpdateDefinition data = new PushUpdateDefinition();

				PopUpText text = new PopUpText() {
					StyleType = (Int32)this.Style,
					Header = Header.Get(context),
					Text = TextLines.Get(context)
				};


				// The object's UID takes precedence over UBIKObjectUID. A UID of Guid.Empty is
				// treated as absent and leaves DetailInformation unset.
				if(m_ubikObject.Get(context) != null) {
					text.DetailInformation = m_ubikObject.Get(context).UID;
				} else if(m_ubikObjectUID.Get(context).HasValue) {
					if(!m_ubikObjectUID.Get(context).Value.Equals(Guid.Empty)) {
						text.DetailInformation = m_ubikObjectUID.Get(context);
					}
				}

				data.Data = text;
				data.criteria = Criteria.Get(context).ToArray();
				pushProperty.PushClient.AddPushData(pushProperty.Token, data);
			}

			Result.Set(context, true);
		}
	}
}
