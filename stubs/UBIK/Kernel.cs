// Stands in for the UBIK host: the kernel (environment, languages, warnings, meta classes and content), its classifications and the ACM content the push criteria name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UBIK.Kernel {
	public class UBIKEnvironment {
		private readonly Dictionary<Guid, MetaClass> systemMetaClasses = new Dictionary<Guid, MetaClass>();

		public UBIKEnvironment(params String[] languages) {
			LanguageManager = new LanguageManager(languages);
			systemMetaClasses.Add(SystemObjects.TMDLBASE, new MetaClass(SystemObjects.TMDLBASE));
			MetaProperties = new UBIKClassList<MetaProperty>();
			MetaClasses = new UBIKClassList<MetaClass>();
			SelectiveLists = new UBIKClassList<SelectiveList>();
		}

		public LanguageManager LanguageManager { get; private set; }
		public UBIKClassList<MetaProperty> MetaProperties { get; private set; }
		public UBIKClassList<MetaClass> MetaClasses { get; private set; }
		public UBIKClassList<SelectiveList> SelectiveLists { get; private set; }

		public MetaClass GetSystemMetaClass(Guid uid) {
			return systemMetaClasses[uid];
		}

		// What the host does with a module's system definitions: defines their content, then lets them update the system content.
		public void ApplySystemDefinitions(UBIK.Data.ISystemDefinitionProvider provider) {
			foreach(UBIK.Data.SystemDefinitionsBase definitions in provider.Definitions) {
				MetaProperties.AddRangeUnique(definitions.DefineSystemMetaProperties(this));
				MetaClasses.AddRangeUnique(definitions.DefineSystemClassifications(this));
				MetaClasses.AddRangeUnique(definitions.DefineSystemMetaClasses(this));
				SelectiveLists.AddRangeUnique(definitions.DefineSystemSelectiveLists(this));
				definitions.UpdateSystemContent(this);
			}
		}
	}

	public class LanguageManager {
		private readonly List<String> languages;

		public LanguageManager(IEnumerable<String> languages) {
			this.languages = new List<String>(languages);
		}

		public Boolean TryGetLanguageIndex(String code, out Int32 index) {
			index = languages.IndexOf(code);
			return index >= 0;
		}
	}

	public static class UBIKKernel {
		public static readonly List<String> Warnings = new List<String>();

		public static void LogWarning(MethodBase method, Int32 id, Exception exception, String text) {
			lock(Warnings) {
				Warnings.Add(String.Format("{0} {1}: {2} {3}", id, method.Name, text, exception));
			}
		}
	}

	public class UBIKClassList<T> : List<T> {
		public void AddRangeUnique(IEnumerable<T> items) {
			foreach(T item in items) {
				if(!Contains(item)) {
					Add(item);
				}
			}
		}
	}

	public class BaseClass {
		public Guid UID { get; set; }
		public String Name { get; set; }
		public String Namespace { get; set; }
		public MetaClass MetaClass { get; set; }
		public Dictionary<Int32, String> Descriptions { get; } = new Dictionary<Int32, String>();

		public void SetInternationalDescription(Int32 languageIndex, String text) {
			Descriptions[languageIndex] = text;
		}

		public void Save() {
			MetaClass.Instances[UID] = this;
		}
	}

	public class MetaClass : BaseClass {
		public MetaClass(Guid uid) {
			UID = uid;
		}

		public Dictionary<Guid, BaseClass> Instances { get; } = new Dictionary<Guid, BaseClass>();

		public BaseClass GetOrCreateInstance(Guid uid) {
			BaseClass instance;
			return Instances.TryGetValue(uid, out instance) ? instance : new BaseClass() { UID = uid, MetaClass = this };
		}
	}

	public enum PropertyTypes { LOGIC }

	[Flags]
	public enum SystemBitProperty : uint { IsWriteProtected = 1 }

	public class MetaProperty : BaseClass {
		public PropertyTypes PropertyType { get; set; }
		public Object DefaultValue { get; set; }
		public UInt32 SystemBits { get; set; }
	}

	public class SystemDesignMetaProperty : MetaProperty {
		public static SystemDesignMetaProperty CreateSystemDesignMetaProperty(UBIKEnvironment environment, PropertyTypes type, String name, String nameSpace, Guid uid, Object defaultValue, UInt32 systemBits) {
			return new SystemDesignMetaProperty() { PropertyType = type, Name = name, Namespace = nameSpace, UID = uid, DefaultValue = defaultValue, SystemBits = systemBits };
		}
	}

	public class SelectiveList : BaseClass { }

	public class Login : BaseClass { }

	public static class SystemObjects {
		public static readonly Guid TMDLBASE = new Guid("5a1c0d5e-7d1e-4c52-9a4e-0b6f2d3c1a10");
	}
}

namespace UBIK.Kernel.Classification {
	public class SystemClassification : MetaClass {
		public SystemClassification(Guid uid, UBIKEnvironment environment) : base(uid) { }

		public String CodedNamespace { get; set; }
		public String CodedDescription { get; set; }
		public String CodedName { get; set; }
		public List<Guid> MetaPropertyUIDs { get; private set; }

		public void DefineMetaProperties(List<Guid> metaPropertyUIDs) {
			MetaPropertyUIDs = metaPropertyUIDs;
		}
	}
}

namespace UBIK.Content.ACM {
	public class ApplicationContext : UBIK.Kernel.BaseClass { }

	public class Context : UBIK.Kernel.BaseClass { }

	public class SatelliteDevice : UBIK.Kernel.BaseClass { }
}
