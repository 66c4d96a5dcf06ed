/*
 * Workflow activity that builds a circular geographic push criterion from a center coordinate and
 * a radius in meters.
 */
using System;
using System.Activities;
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
	[ExportMetadata("ID", "8ED28CB4-8581-4269-8840-66881733B44D")]
	[ExportMetadata("Type", typeof(PushCriterionGeoRadius))]
	[ExportMetadata("Name", "PushCriterionGeoRadius")]
	[ExportMetadata("Description", "WF Activity: Push Criterion GeoRadius")]
	[ExportMetadata("Version", 2)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class PushCriterionGeoRadius : PushCriterionBase, IUbikPlugin {
		[RequiredArgument]
		[Category("Geo data")]
		public InArgument<Double> Latitude { get; set; }
		[RequiredArgument]
		[Category("Geo data")]
		public InArgument<Double> Longitude { get; set; }
		[RequiredArgument]
		[Category("Geo data")]
		[Description("Radius in meters around the Latitude/Longitude coordinate")]
		public InArgument<Double> Radius { get; set; }

		/// <summary>
		/// All three values must be non-NaN to produce a criterion; if any one is NaN the result is
		/// null. Other values pass through as given: latitude 48.2, longitude 16.4 and radius 500
		/// give a 500 m circle around that point, and a radius of 0 still yields a criterion.
		/// </summary>
		protected override PushCriterion GetCriterion(NativeActivityContext context) {
			GeoRadiusCriterion crit = null;

			Double latitude = Latitude.Get(context);
			Double longitude = Longitude.Get(context);
			Double radius = Radius.Get(context);

			if(!Double.IsNaN(latitude) && !Double.IsNaN(longitude) && !Double.IsNaN(radius)) {
				crit = new GeoRadiusCriterion(new GeoData() { Lat = latitude, Lon = longitude }, radius);
			}

			return crit;
		}
	}
}
