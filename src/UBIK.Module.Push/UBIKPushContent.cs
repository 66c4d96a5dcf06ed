/*
 * Workflow activity that pushes a content hierarchy to devices. Execute copies its arguments into
 * implementation variables and lets PushBase run the children, which collect criteria. When they
 * are done, AllChildrenCompleted builds an UpdateContentHierarchy rooted at the given object or
 * UID, with the requested child and parent depths. It wraps that with the criteria in a
 * PushUpdateDefinition and hands it to the client from the PushClientProperty in scope.
 */
using System;
using System.Linq;
using System.Activities;
using System.ComponentModel;//Designer Category
using System.ComponentModel.Composition;
using UBIK.Injection;
using UBIK.WorkflowBase;
using UBIK.Kernel;
using UBIK.Service.DTO.V223;
using UBIK.Service.DTO.V211;

using UBIK.Module.Push.Designers;

namespace UBIK.Module.Push
{
    [UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
    [Designer(typeof(UBIKPushActivityDesigner))]
    [Export(typeof(IUbikPlugin))]
    [ExportMetadata("ID", "AFF5A9EC-F364-4471-8F2C-6465EB3DD11C")]
    [ExportMetadata("Type", typeof(PushContent))]
    [ExportMetadata("Name", "PushContent")]
    [ExportMetadata("Description", "WF Activity: Push Content Object")]
    [ExportMetadata("Version", 2)]
    [ExportMetadata("Company", "Fentalin GmbH")]
    public class PushContent : PushBase, IUbikPlugin
    {
        #region Activity parameters...
        /// <summary>
        /// ByObject and ByUID are overload groups, so workflow validation expects exactly one of
        /// UBIKObject or UBIKObjectUID to be configured.
        /// </summary>
        [RequiredArgument]
        [OverloadGroup("ByObject")]
        [Description("The UBIK Object to push")]
        [Category("Content")]
        public InArgument<BaseClass> UBIKObject { get; set; }

        [RequiredArgument()]
        [OverloadGroup("ByUID")]
        [Description("The UID of the UBIK Object to push")]
        [Category("Content")]
        public InArgument<Guid?> UBIKObjectUID { get; set; }

        [Category("Content")]
        public InArgument<int> ChildrenDepth { get; set; }
        [Category("Content")]
        public InArgument<int> ParentDepth { get; set; }
        #endregion

        // Per-run state: implementation variables keep it per activity instance, and across persistence.
        private Variable<BaseClass> m_ubikObject = new Variable<BaseClass>();
        private Variable<int> m_childrenDepth = new Variable<int>(), m_parentDepth = new Variable<int>();
        private Variable<Guid?> m_ubikObjectUID = new Variable<Guid?>() { Default = Guid.Empty };

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            metadata.AddImplementationVariable(m_ubikObject);
            metadata.AddImplementationVariable(m_childrenDepth);
            metadata.AddImplementationVariable(m_parentDepth);
            metadata.AddImplementationVariable(m_ubikObjectUID);
        }

        protected override void Execute(NativeActivityContext context)
        {
            // Stored so that AllChildrenCompleted, which runs from a child-completion callback,
            // reads these values from the variables.
            m_ubikObject.Set(context, this.UBIKObject.Get<BaseClass>(context));
            m_ubikObjectUID.Set(context, this.UBIKObjectUID.Get(context));
            m_childrenDepth.Set(context, ChildrenDepth.Get<int>(context));
            m_parentDepth.Set(context, ParentDepth.Get<int>(context));

            // Must come after the copies, because with no children base.Execute calls
            // AllChildrenCompleted straight away.
            base.Execute(context);
        }

        protected override void AllChildrenCompleted(NativeActivityContext context)
        {
            // The base call fills the Criteria argument from the PushActivityProperty, and that
            // argument is read further down.
            base.AllChildrenCompleted(context);
            var prop = context.Properties.Find(PushClientProperty.Name) as PushClientProperty;
            // Without a PushClientProperty or a client nothing is sent, yet Result is still set to
            // true.
            if (prop != null && prop.PushClient != null)
            {
                var pushUpdate = new PushUpdateDefinition();
                var push = new UpdateContentHierarchy();
                push.ChildrenDepth = m_childrenDepth.Get(context);
                push.ParentDepth = m_parentDepth.Get(context);
                HierarchyStartingPoint start = null;
                // A bound object takes precedence: its UID is used and UBIKObjectUID is ignored;
                // otherwise the UID argument becomes the root.
                if (m_ubikObject.Get(context) != null)
                {
                    start = new HierarchyStartingPoint(m_ubikObject.Get(context).UID);
                }
                else
                {
                    start = new HierarchyStartingPoint(m_ubikObjectUID.Get(context));
                }

                push.StartingPoint = start;
                push.PushID = Guid.NewGuid(); //unique ID for push command
                pushUpdate.Data = push;
                pushUpdate.criteria = this.Criteria.Get(context).ToArray();

                // Sends the update under the token stored in the same property as the client.
                prop.PushClient.AddPushData(prop.Token, pushUpdate);
            }

            this.Result.Set(context, true);
        }
    }
}
