// The host's part and no more: loads the plug-in with MEF, initializes the module, applies its system definitions and runs a push workflow.
using System;
using System.Activities;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;

using UBIK.Injection;
using UBIK.Kernel;
using UBIK.Kernel.Classification;
using UBIK.Module.Push;
using UBIK.Module.Push.PService;
using UBIK.Push;
using UBIK.Service.DTO.V223;
using UBIK.Service.DTO.V243;

namespace PushHost {
	/// <summary>
	/// Loads the push plug-in through MEF, initializes its module in a fresh environment and prints
	/// the meta properties, meta classes and module definition that the module's system definitions
	/// produce. It then builds a CreatePushScope workflow holding a content push and a pop-up push,
	/// both aimed at the named application, and runs it. Finally it uses the push client from the
	/// workflow's outputs to list what the service holds, then closes the client and terminates the
	/// module.
	/// </summary>
	public static class Program {
		public static Int32 Main(String[] args) {
			// Five arguments are required and any further ones become pop-up text lines, so with
			// seven arguments args[5] and args[6] give two lines. Too few arguments returns exit
			// code 2 before anything is loaded.
			if(args.Length < 5) {
				Console.Error.WriteLine("usage: PushHost.exe <pushURL> <token> <applicationName> <objectUID> <header> [line...]");
				return 2;
			}
			String token = args[1];
			// Guid.Parse throws on a malformed UID, before any plug-in is composed.
			Guid objectUID = Guid.Parse(args[3]);

			// The catalog covers only the assembly that defines PushModule, so every export listed
			// comes from that assembly.
			CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(PushModule).Assembly));
			List<Lazy<IUbikPlugin, IDictionary<String, Object>>> plugins = container.GetExports<IUbikPlugin, IDictionary<String, Object>>().ToList();
			foreach(var plugin in plugins) {
				// The metadata indexer throws KeyNotFoundException if an export has no Name or
				// Version entry.
				Console.WriteLine("Plug-in {0} version {1}", plugin.Metadata["Name"], plugin.Metadata["Version"]);
			}

			// Single throws unless exactly one exported plug-in is an IUbikModule.
			IUbikModule module = plugins.Select(plugin => plugin.Value).OfType<IUbikModule>().Single();
			UBIKEnvironment environment = new UBIKEnvironment("en", "de");
			// Initialize runs before the module's definitions provider is read and applied to the
			// environment.
			module.Initialize(environment);
			environment.ApplySystemDefinitions(module.SystemDefinitionsProvider);
			Console.WriteLine("Module initialized: {0}; definitions {1}", module.Initialized(), String.Join(", ", module.SystemDefinitionsProvider.Definitions.Select(definitions => definitions.Version)));
			foreach(MetaProperty property in environment.MetaProperties) {
				Console.WriteLine("Meta property {0}.{1}: {2}, system bits {3}", property.Namespace, property.Name, property.PropertyType, property.SystemBits);
			}
			foreach(MetaClass metaClass in environment.MetaClasses) {
				SystemClassification classification = metaClass as SystemClassification;
				// Meta classes that are not SystemClassification print an empty coded name and
				// zero meta properties.
				Console.WriteLine("Meta class {0} ({1}): {2} meta properties", metaClass.UID, classification != null ? classification.CodedName : "", classification != null ? classification.MetaPropertyUIDs.Count : 0);
			}
			Console.WriteLine("Selective lists: {0}", environment.SelectiveLists.Count);
			// The indexer looks up the module's own definition by PushModule.ID among the
			// instances of the TMDLBASE system meta class.
			BaseClass definition = environment.GetSystemMetaClass(SystemObjects.TMDLBASE).Instances[PushModule.ID];
			Console.WriteLine("Module definition {0} ({1}): {2}", definition.Name, definition.UID, String.Join(" | ", definition.Descriptions.Values));
			Console.WriteLine("Activities: {0}", String.Join(", ", UBIKActivities.ActivityList().Select(type => type.Name)));

			PushContent content = new PushContent() { UBIKObjectUID = objectUID, ChildrenDepth = 1 };
			// The content push and the pop-up push each carry the same application criterion taken
			// from args[2].
			content.Activities.Add(new PushCriterionApplication() { ApplicationName = args[2] });
			PushPopUpMessage message = new PushPopUpMessage() { UBIKObjectUID = objectUID, Header = args[4], TextLines = args.Skip(5).ToArray() };
			message.Activities.Add(new PushCriterionApplication() { ApplicationName = args[2] });
			CreatePushScope scope = new CreatePushScope() { PushURL = args[0], Authentication = token };
			scope.Activities.Add(content);
			// The scope's children are the content push followed by the pop-up push.
			scope.Activities.Add(message);
			// Invoke returns the scope's OutArgument properties keyed by property name, which is
			// where the Result and PushClient entries read below come from.
			IDictionary<String, Object> outputs = WorkflowInvoker.Invoke(scope);
			Console.WriteLine("Workflow result: {0}", outputs["Result"]);

			UBIKPushClient client = (UBIKPushClient)outputs["PushClient"];
			Console.WriteLine("Push service at {0} holds:", client.Endpoint.Address);
			foreach(PushUpdateDefinition update in client.GetPushData(token, null, new PushDataArguments()).Updates) {
				String applications = String.Join(", ", update.criteria.OfType<ApplicationCriterion>().Select(criterion => criterion.Application));
				// Only hierarchy and pop-up updates are printed; any other kind of update data is
				// skipped.
				UpdateContentHierarchy hierarchy = update.Data as UpdateContentHierarchy;
				PopUpText text = update.Data as PopUpText;
				if(hierarchy != null) {
					Console.WriteLine("  content {0}, children depth {1}, push {2}, for applications {3}", hierarchy.StartingPoint.UID, hierarchy.ChildrenDepth, hierarchy.PushID, applications);
				} else if(text != null) {
					Console.WriteLine("  popup \"{0}\": {1} (details {2}), for applications {3}", text.Header, String.Join(" / ", text.Text), text.DetailInformation, applications);
				}
			}
			Console.WriteLine(client.DebugInfo(token));
			// The client is closed before the module is terminated.
			client.Close();
			module.Terminate();
			return 0;
		}
	}
}
