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
        private PushCriterion m_criterion = null;

        protected override void Execute(NativeActivityContext context)
        {
            m_criterion = GetCriterion(context);
            if (m_criterion != null)
            {
                var prop = context.Properties.Find(PushActivityProperty.Name) as PushActivityProperty;
                if (prop != null)
                {
                    prop.Criteria.Add(m_criterion);
                }
            }
        }

        protected virtual PushCriterion GetCriterion(NativeActivityContext context)
        {
            return null;
        }
    }    
}
