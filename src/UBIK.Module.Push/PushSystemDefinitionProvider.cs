/*
 * Supplies the push module's system definitions. A lazily created singleton provider, tied to the
 * module by its ID, wraps one definitions set at version 4.0.0.1. That set contributes the popup
 * classification and the two push meta properties, and no meta classes or selective lists. On
 * content update it writes the module definition object.
 */
using System;

using UBIK.Data;
using UBIK.Kernel;
using UBIK.Kernel.Classification;

namespace UBIK.Push {
	public class PushSystemDefinitionProvider : SystemDefinitionProviderBase {
		private static PushSystemDefinitionProvider instance;

		public override Guid ModuleID {
			get {
				return PushModule.ID;
			}
		}

		/// <summary>
		/// Created on first access and cached in the static field; with the constructor private,
		/// this is the only way to obtain an instance.
		/// </summary>
		public static PushSystemDefinitionProvider Instance {
			get {
				return instance ?? (instance = new PushSystemDefinitionProvider());
			}
		}

		private PushSystemDefinitionProvider()
			: base(new[] { new PushSystemDefinitions_V400() }) { }
	}

	internal class PushSystemDefinitions_V400 : UBIK.Data.SystemDefinitionsBase {
		public static readonly Version VERSION = new Version(4, 0, 0, 1);
		public override Version Version {
			get { return VERSION; }
		}

		public override UBIKClassList<MetaClass> DefineSystemClassifications(UBIKEnvironment environment) {
			UBIKClassList<MetaClass> classes = new UBIKClassList<MetaClass>();

			classes.Add(new PopupObjectClassification(environment));

			return classes;
		}

		public override UBIKClassList<MetaClass> DefineSystemMetaClasses(UBIKEnvironment environment) {
			UBIKClassList<MetaClass> classes = new UBIKClassList<MetaClass>();

			return classes;
		}

		public override UBIKClassList<MetaProperty> DefineSystemMetaProperties(UBIKEnvironment environment) {
			UBIKClassList<MetaProperty> properties = new UBIKClassList<MetaProperty>();
			properties.AddRangeUnique(PushMetaProperties.DefineSystemMetaProperties(environment));
			return properties;
		}

		public override UBIKClassList<SelectiveList> DefineSystemSelectiveLists(UBIKEnvironment environment) {
			UBIKClassList<SelectiveList> selectives = new UBIKClassList<SelectiveList>();
			return selectives;
		}

		public override void UpdateSystemContent(UBIKEnvironment environment) {
			UpdateModuleDefinition(environment);
		}

		protected void UpdateModuleDefinition(UBIKEnvironment environment) {
			// Looks up or creates the TMDLBASE instance keyed by the module ID, then overwrites
			// its name, namespace and descriptions before saving.
			BaseClass moduleDefinition = environment.GetSystemMetaClass(SystemObjects.TMDLBASE).GetOrCreateInstance(PushModule.ID);
			moduleDefinition.Name = "Push";
			moduleDefinition.Namespace = "Push";
			Int32 languageIndex;
			// Each language is set only if the language manager knows it. German and English get
			// the same text, and a language that is not found is skipped without error.
			if (environment.LanguageManager.TryGetLanguageIndex("de", out languageIndex)) {
				moduleDefinition.SetInternationalDescription(languageIndex, "UBIK Push Module. (C) Fentalin GmbH");
			}
			if (environment.LanguageManager.TryGetLanguageIndex("en", out languageIndex)) {
				moduleDefinition.SetInternationalDescription(languageIndex, "UBIK Push Module. (C) Fentalin GmbH");
			}
			moduleDefinition.Save();
		}
	}
}
