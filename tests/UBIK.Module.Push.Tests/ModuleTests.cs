/*
 * Tests the push module from outside: it composes the module's assembly with MEF, drives the
 * module through initialize and terminate, hands its system definitions to the stub environment,
 * and reads the list of activity types. ComposePlugins builds a new container on every call, so
 * each test gets its own plug-in instances. The definition tests depend on how the stub
 * environment applies definitions. It adds each set's content without duplicates and then calls
 * UpdateSystemContent. Afterwards the module's own definition must be found under PushModule.ID
 * among the instances of the TMDLBASE system meta class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;

using UBIK.Injection;
using UBIK.Kernel;
using UBIK.Kernel.Classification;
using UBIK.Module.Push;
using UBIK.Push;
using Xunit;

namespace UBIK.Module.Push.Tests {
	public class ModuleTests {
		/// <summary>
		/// The tests read export metadata as a string-keyed dictionary, so they can look up
		/// Company, Name, ID and Version without a typed metadata view, and each Lazy creates its
		/// plug-in only when Value is first read.
		/// </summary>
		private static List<Lazy<IUbikPlugin, IDictionary<String, Object>>> ComposePlugins() {
			CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(PushModule).Assembly));
			return container.GetExports<IUbikPlugin, IDictionary<String, Object>>().ToList();
		}

		[Fact]
		public void MefFindsTheElevenPluginsWithTheirMetadata() {
			var plugins = ComposePlugins();
			// The count covers every export of the assembly, the module included, so adding or
			// removing an exported activity changes it.
			Assert.Equal(11, plugins.Count);
			Assert.All(plugins, plugin => Assert.Equal("Fentalin GmbH", plugin.Metadata["Company"]));
			var module = plugins.Single(plugin => (String)plugin.Metadata["Name"] == "UBIK Push");
			Assert.Equal("87389F47-08AA-46E8-A958-C17ED739D735", module.Metadata["ID"]);
			// Version metadata is compared as a boxed Int32, 1 here and 2 for CreatePushScope, so
			// a value of another numeric type, such as a long 1, would fail the comparison.
			Assert.Equal(1, module.Metadata["Version"]);
			Assert.IsType<PushModule>(module.Value);
			Assert.Equal(2, plugins.Single(plugin => (String)plugin.Metadata["Name"] == "CreatePushScope").Metadata["Version"]);
		}

		[Fact]
		public void ModuleLifeCycle() {
			// Single throws unless exactly one export is an IUbikModule, and the predicate reads
			// Value, so every plug-in gets created here.
			IUbikModule module = (IUbikModule)ComposePlugins().Single(plugin => plugin.Value is IUbikModule).Value;
			// A null environment must throw and must leave the module uninitialized, which the
			// next assertion checks.
			Assert.Throws<ArgumentNullException>(() => module.Initialize(null));
			Assert.False(module.Initialized());
			module.Initialize(new UBIKEnvironment("en"));
			Assert.True(module.Initialized());
			module.Terminate();
			Assert.False(module.Initialized());
		}

		[Fact]
		public void SystemDefinitionsAppliedByTheHost() {
			IUbikModule module = new PushModule();
			// The stub LanguageManager indexes languages by position, so en is 0, fr is 1 and de
			// is 2, and the description keys below are checked against these indexes.
			UBIKEnvironment environment = new UBIKEnvironment("en", "fr", "de");
			module.Initialize(environment);
			Assert.Equal(PushModule.ID, module.SystemDefinitionsProvider.ModuleID);
			Assert.Equal(new Version(4, 0, 0, 1), module.SystemDefinitionsProvider.Definitions.Single().Version);
			environment.ApplySystemDefinitions(module.SystemDefinitionsProvider);

			// Classifications and meta classes both go into MetaClasses, so Single requires the
			// two lists together to yield exactly one distinct object, the pop-up classification.
			SystemClassification popup = Assert.IsAssignableFrom<SystemClassification>(Assert.Single(environment.MetaClasses));
			Assert.Equal("SYSCLS_POPUP_OBJECT", popup.CodedName);
			Assert.Equal(new[] { PushMetaProperties.PROPERTY_UID_IS_ACTIVE, PushMetaProperties.PROPERTY_UID_IS_DISMISSED }, popup.MetaPropertyUIDs);
			// AddRangeUnique appends in the order the definitions return the properties, so the
			// names are checked in that order.
			Assert.Equal(new[] { "ISACTIVE", "ISDISMISSED" }, environment.MetaProperties.Select(property => property.Name));
			Assert.All(environment.MetaProperties, property => {
				Assert.Equal(PropertyTypes.LOGIC, property.PropertyType);
				Assert.Equal((UInt32)SystemBitProperty.IsWriteProtected, property.SystemBits);
				Assert.Equal("UBIK.Push", property.Namespace);
			});
			Assert.Empty(environment.SelectiveLists);

			BaseClass definition = environment.GetSystemMetaClass(SystemObjects.TMDLBASE).Instances[PushModule.ID];
			Assert.Equal("Push", definition.Name);
			// Keys 0 and 2 mean an English and a German description, while French, at index 1,
			// gets none.
			Assert.Equal(new[] { 0, 2 }, definition.Descriptions.Keys.OrderBy(index => index));
		}

		[Fact]
		public void ModuleDefinitionWithoutGermanHasOnlyTheEnglishDescription() {
			UBIKEnvironment environment = new UBIKEnvironment("en");
			// The shared provider Instance is applied without initializing any module, and with
			// only en known, a single description under index 0 is expected.
			environment.ApplySystemDefinitions(PushSystemDefinitionProvider.Instance);
			BaseClass definition = environment.GetSystemMetaClass(SystemObjects.TMDLBASE).Instances[PushModule.ID];
			Assert.Equal("UBIK Push Module. (C) Fentalin GmbH", Assert.Single(definition.Descriptions.Values));
			Assert.Equal(0, definition.Descriptions.Keys.Single());
		}

		[Fact]
		public void ActivityListNamesTheActivityTypesSortedByName() {
			// There are twelve names in alphabetical order, one more than the eleven exports
			// counted above, because this list counts activity types and includes PushBase and
			// PushCriterionBase.
			Assert.Equal(new[] { "CreatePushScope", "PushBase", "PushContent", "PushCriterionApplication", "PushCriterionBase", "PushCriterionContext",
				"PushCriterionGeoFence", "PushCriterionGeoRadius", "PushCriterionLogin", "PushCriterionSatellite", "PushCriterionSequential", "PushPopUpMessage" },
				UBIKActivities.ActivityList().Select(type => type.Name));
		}
	}
}
