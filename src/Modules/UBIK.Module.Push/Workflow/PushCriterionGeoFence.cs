/*
 * Workflow activity that turns a list of latitude/longitude corners into a polygon geofence push
 * criterion.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;

using UBIK.Injection;
using UBIK.Module.Push.Designers;
using UBIK.Service;
using UBIK.Service.DTO.V223;

namespace UBIK.Module.Push {
	[Designer(typeof(UBIKPushCriterionDesigner))]
	[UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
	[Export(typeof(IUbikPlugin))]
	[ExportMetadata("ID", "1B6D8598-ABE2-4224-8AEA-2C05B133F40C")]
	[ExportMetadata("Type", typeof(PushCriterionGeoFence))]
	[ExportMetadata("Name", "PushCriterionGeoFence")]
	[ExportMetadata("Description", "WF Activity: Push Criterion GeoFence")]
	[ExportMetadata("Version", 2)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class PushCriterionGeoFence : PushCriterionBase, IUbikPlugin {
		[RequiredArgument]
		[Category("Geo data")]
		[Description("A List of Latitude/Longitude coordinates that describe a polygon")]
		public InArgument<List<GeoData>> GeoCorners { get; set; }

		/// <summary>
		/// A null list yields null. Any other list, even an empty one, is copied to an array and
		/// becomes a criterion, so no corner count is checked here. The corners keep the order in
		/// which they were given.
		/// </summary>
		protected override PushCriterion GetCriterion(NativeActivityContext context) {
			GeoFenceCriterion crit = null;
			if(GeoCorners.Get(context) != null) {
				crit = new GeoFenceCriterion(GeoCorners.Get(context).ToArray());
			}
			return crit;
		}
	}
}
