/*
 * Base for criterion activities nested in a push activity: Execute asks the subclass for a
 * criterion and appends it to the PushActivityProperty registered by the enclosing PushBase; a
 * null criterion or a missing property adds nothing.
 */
using System.Activities;
using UBIK.WorkflowBase;
using UBIK.Service.DTO.V223;
using UBIK.Module.Push.Designers;
using System.ComponentModel;

namespace UBIK.Module.Push
{
    [UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
    [Designer(typeof(UBIKPushActivityDesigner))]
    public abstract class PushCriterionBase : NativeActivity<bool>, IUBIKActivity
    {
        protected override void Execute(NativeActivityContext context)
        {
            PushCriterion criterion = GetCriterion(context);
            if (criterion != null)
            {
                var prop = context.Properties.Find(PushActivityProperty.Name) as PushActivityProperty;
                if (prop != null)
                {
                    prop.Criteria.Add(criterion);
                }
            }
        }

        /// <summary>
        /// Returns null by default, so a subclass that does not override this adds no criterion.
        /// </summary>
        protected virtual PushCriterion GetCriterion(NativeActivityContext context)
        {
            return null;
        }
    }    
}
