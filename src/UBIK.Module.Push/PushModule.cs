/*
 * Plugin entry point for the push module. It exposes the module's fixed ID and its system
 * definitions provider, and holds the environment between Initialize and Terminate.
 */
using System;
using System.ComponentModel.Composition;

using UBIK.Data;
using UBIK.Injection;
using UBIK.Kernel;

namespace UBIK.Push {
	[Export(typeof(IUbikPlugin))]
	[ExportMetadata("ID", "87389F47-08AA-46E8-A958-C17ED739D735")]
	[ExportMetadata("Type", typeof(PushModule))]
	[ExportMetadata("Name", "UBIK Push")]
	[ExportMetadata("Description", "UBIK Push Module")]
	[ExportMetadata("Version", 1)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	[ExportMetadata("MinimumKernelVersion", "4.0.0.0")]
	public class PushModule : IUbikModule, IUbikPlugin {
		/// <summary>
		/// Parsed anew on each access. The value matches the plugin ID in ExportMetadata and is
		/// reused as the module definition's UID and as the provider's ModuleID.
		/// </summary>
		public static Guid ID { get { return Guid.Parse("87389F47-08AA-46E8-A958-C17ED739D735"); } } // UBIK.Push.PushModule.ID

		public ISystemDefinitionProvider SystemDefinitionsProvider { get { return PushSystemDefinitionProvider.Instance; } }
		public UBIKEnvironment Environment { get; private set; }
		#region IUbikPlugin
		public virtual void Initialize(UBIKEnvironment environment) {
			if(environment == null) {
				throw new ArgumentNullException("Environment must not be null!");
			}
			Environment = environment;
		}
		public virtual void Terminate() {
			Environment = null;
		}
		/// <summary>
		/// True only between a successful Initialize and the next Terminate.
		/// </summary>
		public Boolean Initialized() {
			return Environment != null;
		}
		#endregion
	}
}
