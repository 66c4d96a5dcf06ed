/*
 * Carries a push service client and the token to send with it as a workflow execution property;
 * PushContent looks it up under Name and passes Token to the client's AddPushData.
 */
using System.Activities;
using UBIK.WorkflowBase;
using UBIK.Service.DTO.V223;
using UBIK.Module.Push.Designers;
using System.Reflection;
using System.ComponentModel.Composition;
using UBIK.Injection;

namespace UBIK.Module.Push
{
    public class PushClientProperty : NestedExecutionProperty<bool>, IExecutionProperty
    {
        private PService.UBIKPushClient m_client;
        private string m_token;

        public PushClientProperty(PService.UBIKPushClient client, string token)
        {
            m_client = client;
            m_token = token;
        }

        /// <summary>
        /// Key under which the property is found in context.Properties.
        /// </summary>
        public const string Name = "PushClientProperty";

        public PService.UBIKPushClient PushClient
        {
            get { return m_client; }
        }

        public string Token
        {
            get { return m_token; }
        }
    }
}
