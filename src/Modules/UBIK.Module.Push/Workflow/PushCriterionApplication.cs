/*
 * Workflow activity that turns an application into an application push criterion, where the
 * application is given either as an object or by name.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.ComponentModel.Composition;

using UBIK.Content.ACM;
using UBIK.Injection;
using UBIK.Module.Push.Designers;
using UBIK.Service.DTO.V223;

namespace UBIK.Module.Push {
	[Designer(typeof(UBIKPushCriterionDesigner))]
	[UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
	[Export(typeof(IUbikPlugin))]
	[ExportMetadata("ID", "ED098DAF-7689-4387-842B-20415BDE31C2")]
	[ExportMetadata("Type", typeof(PushCriterionApplication))]
	[ExportMetadata("Name", "PushCriterionApplication")]
	[ExportMetadata("Description", "WF Activity: Push Criterion Application")]
	[ExportMetadata("Version", 2)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class PushCriterionApplication : PushCriterionBase, IUbikPlugin {
		[RequiredArgument]
		[OverloadGroup("ByObject")]
		[Category("Application")]
		[Description("The Application object that will receive the push")]
		public InArgument<ApplicationContext> Application { get; set; }

		/// <summary>
		/// Read only when no Application object is supplied.
		/// </summary>
		[RequiredArgument]
		[OverloadGroup("ByName")]
		[Description("The name of the Application object that will receive the push")]
		public InArgument<string> ApplicationName { get; set; }

		/// <summary>
		/// The object wins when both are supplied: its Name is used and ApplicationName is ignored.
		/// With no object, a non-empty name is used as given. A null or empty name with no object
		/// yields null, so for example an ApplicationName of "" produces no criterion.
		/// </summary>
		protected override PushCriterion GetCriterion(NativeActivityContext context) {
			ApplicationContext application = Application.Get(context);
			String applicationName = ApplicationName.Get(context);
			if(application != null) {
				return new ApplicationCriterion(application.Name);
			} else if(!String.IsNullOrEmpty(applicationName)) {
				return new ApplicationCriterion(applicationName);
			} else {
				return null;
			}
		}
	}
}
