/*
 * Base for push activities that must sit inside a CreatePushScope, which CacheMetadata checks by
 * walking up the parents. Execute registers a fresh PushActivityProperty, then runs the Activities
 * collection one child at a time, each completion callback scheduling the next. Children such as
 * criterion activities add to that property's Criteria list. Once the last child finishes, or at
 * once when there are none, AllChildrenCompleted copies the list into the Criteria argument for
 * subclasses to use.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;//Designer Category
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;

using UBIK.Injection;
using UBIK.Kernel;

using UBIK.WorkflowBase;

using UBIK.Service.DTO.V223;
using UBIK.Service.DTO.V211;

using UBIK.Module.Push.Designers;
using UBIK.Module.Push.PService;

namespace UBIK.Module.Push
{
    [UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
    [Designer(typeof(UBIKPushActivityDesigner))]
    public abstract class PushBase : NativeActivity<bool>, IUBIKActivity
    {
        #region Properties...
        [Browsable(false)]
        public Collection<Activity> Activities
        { get; set; }

        [Browsable(false)]
        public Collection<Variable> Variables
        { get; set; }

        public InArgument<UBIKPushClient> PushClient
        { get; set; }

        public InArgument<List<PushCriterion>> Criteria
        { get; set; }

        /// <summary>
        /// Index of the child currently running; it starts at 0 because Execute always schedules
        /// Activities[0] first.
        /// </summary>
        Variable<int> current = new Variable<int>() { Default = 0 };
        #endregion

        private Guid m_uid = Guid.Empty;

        public PushBase()
        {
            Activities = new Collection<Activity>();
            Variables = new Collection<Variable>();
        }

        public Guid ExecutionId
        {
            get => m_uid;
            private set => m_uid = value;
        }

        #region Activity execution code...
        protected override void Execute(NativeActivityContext context)
        {
            // Registered before any child is scheduled, so descendants can find it with
            // Properties.Find and add their criteria to it.
            context.Properties.Add(PushActivityProperty.Name, new PushActivityProperty());

            if (Activities.Count > 0)
            {
                context.ScheduleActivity(Activities[0], OnChildCompleted);
            }
            else
            {
                AllChildrenCompleted(context);
            }

            // Set here, before any child has run; subclasses may set it again when the children
            // finish.
            this.Result.Set(context, true);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            bool foundParent = false;

            Activity parent = this;
            do
            {
                // Parent is read by reflection from a non-public instance property; the loop
                // climbs until it reaches a CreatePushScope or runs out of ancestors.
                parent = (Activity)parent.GetType().GetProperty("Parent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(parent, null);
                foundParent = parent != null && parent is CreatePushScope;
            } while (parent != null && !foundParent);

            if (!foundParent)
            {
                metadata.AddValidationError(string.Format("{0} has to be embedded into a {1} activity", this.GetType().Name, typeof(CreatePushScope).Name));
            }

            metadata.SetChildrenCollection(this.Activities);
            metadata.SetVariablesCollection(this.Variables);
            // Registered as an implementation variable so each activity instance keeps its own
            // index.
            metadata.AddImplementationVariable(current);
        }

        # region Initial Funcs
        private void OnChildCompleted(NativeActivityContext context, ActivityInstance completed)
        {
            // Example with three children: after child 0 next is 1, after child 1 it is 2, and
            // after child 2 it is 3, which is not below Count, so the sequence ends.
            int next = current.Get(context) + 1;
            if (next < Activities.Count)
            {
                context.ScheduleActivity(Activities[next], OnChildCompleted);
                current.Set(context, next);
            }
            else
            {
                AllChildrenCompleted(context);
            }
        }

        protected virtual void AllChildrenCompleted(NativeActivityContext context)
        {
            var prop = context.Properties.Find(PushActivityProperty.Name) as PushActivityProperty;
            if (prop != null)
            {
                Criteria.Set(context, prop.Criteria);
            }
        }

        protected override bool CanInduceIdle
        {
            get { return true; }
        }
        #endregion
        #endregion
    }
}
