/*
 * Workflow activity with no arguments that always yields a sequential push criterion.
 */
using System.Activities;
using System.ComponentModel;
using System.ComponentModel.Composition;

using UBIK.Injection;
using UBIK.Module.Push.Designers;
using UBIK.Service.DTO.V223;

namespace UBIK.Module.Push {
	[Designer(typeof(UBIKPushCriterionDesigner))]
	[UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
	[Export(typeof(IUbikPlugin))]
	[ExportMetadata("ID", "4D31DB5E-B76F-46DB-9903-7A8C841D787A")]
	[ExportMetadata("Type", typeof(PushCriterionSequential))]
	[ExportMetadata("Name", "PushCriterionSequential")]
	[ExportMetadata("Description", "WF Activity: Push Criterion Sequential")]
	[ExportMetadata("Version", 2)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class PushCriterionSequential : PushCriterionBase, IUbikPlugin {
		/// <summary>
		/// Returns a new SequentialCriterion on every call, so it never returns null and reads
		/// nothing from the workflow context.
		/// </summary>
		protected override PushCriterion GetCriterion(NativeActivityContext context) {
			return new SequentialCriterion();
		}
	}
}
