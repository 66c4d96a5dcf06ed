// Stands in for the UBIK host: plug-in injection, system definitions, the workflow base, the compiler's debugger and the WPF activity designers (which neither build nor run here).
using System;
using System.Collections.Generic;
using System.Diagnostics;

using UBIK.Kernel;

namespace UBIK.Injection {
	public interface IUbikPlugin { }

	public interface IUbikModule {
		void Initialize(UBIKEnvironment environment);
		void Terminate();
		Boolean Initialized();
		UBIK.Data.ISystemDefinitionProvider SystemDefinitionsProvider { get; }
	}
}

namespace UBIK.Data {
	public interface ISystemDefinitionProvider {
		Guid ModuleID { get; }
		IEnumerable<SystemDefinitionsBase> Definitions { get; }
	}

	public abstract class SystemDefinitionProviderBase : ISystemDefinitionProvider {
		protected SystemDefinitionProviderBase(IEnumerable<SystemDefinitionsBase> definitions) {
			Definitions = definitions;
		}

		public abstract Guid ModuleID { get; }
		public IEnumerable<SystemDefinitionsBase> Definitions { get; private set; }
	}

	public abstract class SystemDefinitionsBase {
		public abstract Version Version { get; }
		public abstract UBIKClassList<MetaClass> DefineSystemClassifications(UBIKEnvironment environment);
		public abstract UBIKClassList<MetaClass> DefineSystemMetaClasses(UBIKEnvironment environment);
		public abstract UBIKClassList<MetaProperty> DefineSystemMetaProperties(UBIKEnvironment environment);
		public abstract UBIKClassList<SelectiveList> DefineSystemSelectiveLists(UBIKEnvironment environment);
		public virtual void UpdateSystemContent(UBIKEnvironment environment) { }
	}
}

namespace UBIK.Compiler {
	public static class Debugger {
		public static void Output(Object sender, String text) {
			Trace.WriteLine(sender.GetType().Name + ": " + text);
		}
	}
}

namespace UBIK.WorkflowBase {
	public interface IUBIKActivity { }

	public interface IUBIKNestableActivity { }

	public abstract class NestedExecutionProperty<T> : System.Activities.IExecutionProperty { }
}

namespace UBIK.WorkflowBase.Attributes {
	public class CategoryAttribute : Attribute {
		public CategoryAttribute(String category) { }
	}
}

namespace UBIK.Module.Push.Designers {
	public class UBIKPushActivityDesigner { }

	public class UBIKPushCriterionDesigner { }

	public class UBIKPushScopeActivityDesigner { }
}
