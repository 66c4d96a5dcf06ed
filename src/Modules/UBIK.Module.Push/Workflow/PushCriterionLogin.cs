/*
 * Workflow activity that aims a push at one login, identified either by a Login object or by its
 * UID.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.ComponentModel.Composition;

using UBIK.Injection;
using UBIK.Kernel;
using UBIK.Module.Push.Designers;
using UBIK.Service.DTO.V223;

namespace UBIK.Module.Push {
	[Designer(typeof(UBIKPushCriterionDesigner))]
	[UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
	[Export(typeof(IUbikPlugin))]
	[ExportMetadata("ID", "5A508106-B33A-439B-AC3C-812470B77F62")]
	[ExportMetadata("Type", typeof(PushCriterionLogin))]
	[ExportMetadata("Name", "PushCriterionLogin")]
	[ExportMetadata("Description", "WF Activity: Push Criterion Login")]
	[ExportMetadata("Version", 2)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class PushCriterionLogin : PushCriterionBase, IUbikPlugin {
		[RequiredArgument]
		[OverloadGroup("ByObject")]
		[Category("Login")]
		[Description("The Login object that will receive the Push")]
		public InArgument<Login> Login { get; set; }

		/// <summary>
		/// Carries the login's UID as a Guid; Guid.Empty is treated as absent.
		/// </summary>
		[RequiredArgument]
		[OverloadGroup("ByUID")]
		[Category("Login")]
		[Description("The name of the Login that will receive the Push")]
		public InArgument<Guid> LoginUID { get; set; }

		/// <summary>
		/// The Login object takes precedence, and its UID is used. Otherwise LoginUID is used
		/// unless it equals Guid.Empty, which counts as not supplied; in that case null is
		/// returned.
		/// </summary>
		protected override PushCriterion GetCriterion(NativeActivityContext context) {
			Login login = Login.Get(context);
			Guid loginUID = LoginUID.Get(context);
			if(login != null) {
				return new LoginCriterion(login.UID);
			} else if(loginUID != Guid.Empty) {
				return new LoginCriterion(loginUID);
			} else {
				return null;
			}
		}
	}
}
