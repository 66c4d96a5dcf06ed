// Stands in for the UBIK host's service data contracts, as the push service carries them both ways.
using System;
using System.Runtime.Serialization;

namespace UBIK.Service {
	[DataContract]
	public class GeoData {
		[DataMember] public Double Lat { get; set; }
		[DataMember] public Double Lon { get; set; }
	}

	public enum PopUpTextStyleTypes { Information, Warning, Error }
}

namespace UBIK.Service.DTO.V211 {
	[DataContract]
	public class HierarchyStartingPoint {
		public HierarchyStartingPoint(Guid? uid) {
			UID = uid;
		}

		[DataMember] public Guid? UID { get; set; }
	}
}

namespace UBIK.Service.DTO.V223 {
	[DataContract]
	[KnownType(typeof(ApplicationCriterion))]
	[KnownType(typeof(ContextCriterion))]
	[KnownType(typeof(LoginCriterion))]
	[KnownType(typeof(SatelliteCriterion))]
	[KnownType(typeof(GeoFenceCriterion))]
	[KnownType(typeof(GeoRadiusCriterion))]
	[KnownType(typeof(SequentialCriterion))]
	public class PushCriterion { }

	[DataContract]
	public class ApplicationCriterion : PushCriterion {
		public ApplicationCriterion(String application) {
			Application = application;
		}

		[DataMember] public String Application { get; set; }
	}

	[DataContract]
	public class ContextCriterion : PushCriterion {
		public ContextCriterion(String context) {
			Context = context;
		}

		[DataMember] public String Context { get; set; }
	}

	[DataContract]
	public class LoginCriterion : PushCriterion {
		public LoginCriterion(Guid login) {
			Login = login;
		}

		[DataMember] public Guid Login { get; set; }
	}

	[DataContract]
	public class SatelliteCriterion : PushCriterion {
		public SatelliteCriterion(Guid device) {
			Device = device;
		}

		[DataMember] public Guid Device { get; set; }
	}

	[DataContract]
	public class GeoFenceCriterion : PushCriterion {
		public GeoFenceCriterion(GeoData[] corners) {
			Corners = corners;
		}

		[DataMember] public GeoData[] Corners { get; set; }
	}

	[DataContract]
	public class GeoRadiusCriterion : PushCriterion {
		public GeoRadiusCriterion(GeoData center, Double radius) {
			Center = center;
			Radius = radius;
		}

		[DataMember] public GeoData Center { get; set; }
		[DataMember] public Double Radius { get; set; }
	}

	[DataContract]
	public class SequentialCriterion : PushCriterion { }

	[DataContract]
	[KnownType(typeof(V243.PopUpText))]
	[KnownType(typeof(UpdateContentHierarchy))]
	[KnownType(typeof(UpdateMetaDefinitions))]
	[KnownType(typeof(UpdateDeviceStatus))]
	public class PushUpdateDefinition {
		[DataMember] public Object Data { get; set; }
		[DataMember] public PushCriterion[] criteria { get; set; }
	}

	[DataContract]
	public class UpdateContentHierarchy {
		[DataMember] public Int32 ChildrenDepth { get; set; }
		[DataMember] public Int32 ParentDepth { get; set; }
		[DataMember] public V211.HierarchyStartingPoint StartingPoint { get; set; }
		[DataMember] public Guid PushID { get; set; }
	}

	[DataContract]
	public class UpdateMetaDefinitions { }

	[DataContract]
	public class UpdateDeviceStatus { }

	[DataContract]
	public class PushEnvelope {
		[DataMember] public PushUpdateDefinition[] Updates { get; set; }
	}

	[DataContract]
	public class PushDataArguments { }

	[DataContract]
	public class PushParameterInformation {
		[DataMember] public String Token { get; set; }
	}
}

namespace UBIK.Service.DTO.V243 {
	[DataContract]
	public class PopUpText {
		[DataMember] public Int32 StyleType { get; set; }
		[DataMember] public String Header { get; set; }
		[DataMember] public String[] Text { get; set; }
		[DataMember] public Guid? DetailInformation { get; set; }
	}
}
