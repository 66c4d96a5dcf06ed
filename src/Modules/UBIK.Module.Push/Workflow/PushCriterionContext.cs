/*
 * Workflow activity that produces a context push criterion from a Context object or from its name,
 * whichever the workflow supplies.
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
	[ExportMetadata("ID", "6744919C-24F5-477F-83DA-A229BBD748D8")]
	[ExportMetadata("Type", typeof(PushCriterionContext))]
	[ExportMetadata("Name", "PushCriterionContext")]
	[ExportMetadata("Description", "WF Activity: Push Criterion Context")]
	[ExportMetadata("Version", 2)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class PushCriterionContext : PushCriterionBase, IUbikPlugin {
		/// <summary>
		/// Property and type are both named Context; in GetCriterion, Context.Get reads this
		/// argument, while the NativeActivityContext parameter is the lowercase context.
		/// </summary>
		[RequiredArgument]
		[OverloadGroup("ByObject")]
		[Category("Context")]
		[Description("The Context object that will receive the push")]
		public InArgument<Context> Context { get; set; }

		[RequiredArgument]
		[OverloadGroup("ByName")]
		[Category("Context")]
		[Description("The name of the Context object that will receive the push")]
		public InArgument<String> ContextName { get; set; }

		/// <summary>
		/// Resolves to a name in both branches. The Context object's Name takes precedence;
		/// otherwise ContextName is used if it is non-empty. Null or empty with no object returns
		/// null.
		/// </summary>
		protected override PushCriterion GetCriterion(NativeActivityContext context) {
			Context contextObject = Context.Get(context);
			String contextName = ContextName.Get(context);
			if(contextObject != null) {
				return new ContextCriterion(contextObject.Name);
			} else if(!String.IsNullOrEmpty(contextName)) {
				return new ContextCriterion(contextName);
			} else {
				return null;
			}
		}
	}
}
