// Stands in for the WF4 runtime (System.Activities), which Mono lacks: a small runtime that caches the metadata of native activities and runs them as WF4 does.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace System.Activities {
	/// <summary>
	/// Imitates the WF4 runtime: WorkflowInvoker first walks the activity tree through
	/// CacheMetadata and gathers validation errors. It then runs the root and drains one work queue
	/// shared by all instances, where each scheduled child and each completion callback is queued.
	/// Finally, it returns the root's OutArgument values by property name.
	/// </summary>
	public abstract class Activity {
		internal Activity Parent { get; set; }

		internal abstract void InternalCacheMetadata(NativeActivityMetadata metadata);
		internal abstract void InternalExecute(NativeActivityContext context);

		// As WF does: every public argument that nobody bound gets an empty one.
		internal void AddEmptyArguments() {
			foreach(PropertyInfo property in GetType().GetProperties()) {
				if(typeof(Argument).IsAssignableFrom(property.PropertyType) && property.GetValue(this, null) == null) {
					property.SetValue(this, Activator.CreateInstance(property.PropertyType), null);
				}
			}
		}
	}

	public abstract class NativeActivity<TResult> : Activity {
		public OutArgument<TResult> Result { get; set; }

		protected abstract void Execute(NativeActivityContext context);

		protected virtual void CacheMetadata(NativeActivityMetadata metadata) {
			AddEmptyArguments();
		}

		protected virtual Boolean CanInduceIdle {
			get { return false; }
		}

		internal override void InternalCacheMetadata(NativeActivityMetadata metadata) {
			CacheMetadata(metadata);
		}

		internal override void InternalExecute(NativeActivityContext context) {
			Execute(context);
		}
	}

	public sealed class NativeActivityMetadata {
		internal readonly List<Activity> Children = new List<Activity>();
		internal readonly List<String> Errors = new List<String>();

		public void SetChildrenCollection(Collection<Activity> children) {
			Children.AddRange(children);
		}

		// Variables keep their values per running activity, so nothing is to be declared for them.
		public void SetVariablesCollection(Collection<Variable> variables) { }

		public void AddImplementationVariable(Variable variable) { }

		public void AddValidationError(String message) {
			Errors.Add(message);
		}
	}

	public abstract class Argument {
		internal Object Value;

		public T Get<T>(NativeActivityContext context) {
			Object value;
			if(!context.Instance.Values.TryGetValue(this, out value)) {
				value = Value;
			}
			if(value == null && default(T) != null) {
				throw new InvalidCastException("Null cannot be converted to " + typeof(T).Name);
			}
			return (T)value;
		}

		internal void SetValue(NativeActivityContext context, Object value) {
			context.Instance.Values[this] = value;
		}
	}

	public class InArgument<T> : Argument {
		public InArgument() : this(default(T)) { }

		public InArgument(T value) {
			Value = value;
		}

		public static implicit operator InArgument<T>(T value) {
			return new InArgument<T>(value);
		}

		public T Get(NativeActivityContext context) {
			return Get<T>(context);
		}

		public void Set(NativeActivityContext context, T value) {
			SetValue(context, value);
		}
	}

	public class OutArgument<T> : Argument {
		public void Set(NativeActivityContext context, T value) {
			SetValue(context, value);
		}
	}

	public abstract class Variable { }

	public class Variable<T> : Variable {
		public T Default { get; set; }

		public T Get(NativeActivityContext context) {
			Object value;
			return context.Instance.Values.TryGetValue(this, out value) ? (T)value : Default;
		}

		public void Set(NativeActivityContext context, T value) {
			context.Instance.Values[this] = value;
		}
	}

	public interface IExecutionProperty { }

	public sealed class ExecutionProperties {
		private readonly ActivityInstance instance;

		internal ExecutionProperties(ActivityInstance instance) {
			this.instance = instance;
		}

		public void Add(String name, Object property) {
			instance.Properties.Add(name, property);
		}

		// Finds a property added by this activity or by any activity above it.
		public Object Find(String name) {
			Object property = null;
			for(ActivityInstance owner = instance; owner != null && !owner.Properties.TryGetValue(name, out property); owner = owner.Parent) { }
			return property;
		}
	}

	public delegate void CompletionCallback(NativeActivityContext context, ActivityInstance completedInstance);

	public class NativeActivityContext {
		internal NativeActivityContext(ActivityInstance instance) {
			Instance = instance;
			Properties = new ExecutionProperties(instance);
		}

		internal ActivityInstance Instance { get; private set; }
		public ExecutionProperties Properties { get; private set; }

		public void ScheduleActivity(Activity activity, CompletionCallback onCompleted) {
			Instance.Schedule(activity, onCompleted);
		}
	}

	public sealed class ActivityInstance {
		private readonly CompletionCallback onCompleted;
		private Int32 pending;

		internal ActivityInstance(Activity activity, ActivityInstance parent, CompletionCallback onCompleted) {
			Activity = activity;
			Parent = parent;
			this.onCompleted = onCompleted;
			Work = parent == null ? new Queue<Action>() : parent.Work;
		}

		public Activity Activity { get; private set; }
		internal ActivityInstance Parent { get; private set; }
		internal Queue<Action> Work { get; private set; }
		internal Dictionary<Object, Object> Values { get; } = new Dictionary<Object, Object>();
		internal Dictionary<String, Object> Properties { get; } = new Dictionary<String, Object>();

		// The child runs after the current Execute or callback has returned.
		internal void Schedule(Activity child, CompletionCallback callback) {
			pending++;
			Work.Enqueue(() => new ActivityInstance(child, this, callback).Execute());
		}

		internal void Execute() {
			Activity.InternalExecute(new NativeActivityContext(this));
			CompleteWhenDone();
		}

		// An activity completes when nothing it scheduled is pending; then its parent's callback runs.
		private void CompleteWhenDone() {
			if(pending > 0 || Parent == null) {
				return;
			}
			Work.Enqueue(() => {
				Parent.pending--;
				if(onCompleted != null) {
					onCompleted(new NativeActivityContext(Parent), this);
				}
				Parent.CompleteWhenDone();
			});
		}
	}

	/// <summary>
	/// In this stub the attribute only marks a property and nothing checks it, unlike WF4, where a
	/// required argument with no value gives a validation error.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class RequiredArgumentAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public sealed class OverloadGroupAttribute : Attribute {
		/// <summary>
		/// The group name is ignored in this stub, so overload groups are not validated as WF4
		/// does.
		/// </summary>
		public OverloadGroupAttribute(String groupName) { }
	}

	public class InvalidWorkflowException : Exception {
		public InvalidWorkflowException(String message) : base(message) { }
	}

	public static class WorkflowInvoker {
		public static IDictionary<String, Object> Invoke(Activity workflow) {
			List<String> errors = new List<String>();
			CacheMetadata(workflow, null, errors);
			if(errors.Count > 0) {
				throw new InvalidWorkflowException(String.Join(Environment.NewLine, errors));
			}
			ActivityInstance root = new ActivityInstance(workflow, null, null);
			root.Execute();
			while(root.Work.Count > 0) {
				root.Work.Dequeue()();
			}
			return workflow.GetType().GetProperties()
				.Where(property => property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(OutArgument<>))
				.ToDictionary(property => property.Name, property => {
					Object value;
					Object argument = property.GetValue(workflow, null);
					return argument != null && root.Values.TryGetValue(argument, out value) ? value : null;
				});
		}

		private static void CacheMetadata(Activity activity, Activity parent, List<String> errors) {
			activity.Parent = parent;
			NativeActivityMetadata metadata = new NativeActivityMetadata();
			activity.InternalCacheMetadata(metadata);
			errors.AddRange(metadata.Errors);
			foreach(Activity child in metadata.Children) {
				CacheMetadata(child, activity, errors);
			}
		}
	}
}
