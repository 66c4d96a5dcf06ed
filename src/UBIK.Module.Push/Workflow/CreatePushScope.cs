/*
 * Workflow scope that opens a push session for its nested activities. Execute resolves the service
 * URL and token, creates the push client and publishes both as a PushClientProperty that children
 * such as the popup message look up by name. The children then run one after another, driven by
 * the current index.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using UBIK.Compiler;
using UBIK.Injection;
using UBIK.Module.Push.Designers;
using UBIK.Module.Push.PService;
using UBIK.WorkflowBase;

namespace UBIK.Module.Push {
	[Designer(typeof(UBIKPushScopeActivityDesigner))]
	[UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
	[Export(typeof(IUbikPlugin))]
	[ExportMetadata("ID", "27FBC2A6-D8E6-4DB7-A7AD-550546EEC76A")]
	[ExportMetadata("Type", typeof(CreatePushScope))]
	[ExportMetadata("Name", "CreatePushScope")]
	[ExportMetadata("Description", "WF Activity: Create Push Scope")]
	[ExportMetadata("Version", 2)]
	[ExportMetadata("Company", "Fentalin GmbH")]
	public class CreatePushScope : NativeActivity<Boolean>, IUBIKActivity, IUBIKNestableActivity, IUbikPlugin {
		private Variable<Int32> current = new Variable<Int32> { Default = 0 };
		private const string TOKEN_WARNING_TEXT = "The Workflow Activity is using a DEBUG - Token. Please be aware that this mechanism can be locked down by a service configuration.";

		#region Properties
		[Browsable(false)]
		public Collection<Activity> Activities { get; set; }
		[Browsable(false)]
		public Collection<Variable> Variables { get; set; }

		public InArgument<String> PushURL { get; set; }
		public OutArgument<UBIKPushClient> PushClient { get; set; }
		public InArgument<String> Authentication { get; set; }

		Guid m_uid = Guid.Empty;
		public Guid ExecutionId {
			get { return m_uid; }
			private set { m_uid = value; }
		}

		#endregion
		#region C'tor
		public CreatePushScope() {
			Activities = new Collection<Activity>();
			Variables = new Collection<Variable>();
		}
		#endregion

		protected override void Execute(NativeActivityContext context) {
			String pushURL = this.PushURL.Get(context);

			if(String.IsNullOrEmpty(pushURL)) {
				pushURL = "https://203.0.113.10/UBIK/DEMO.240.PUSH/UBIKPush.svc";
			}

			// The endpoint is always addressed at its SOAP path: a URL ending in UBIKPush.svc
			// becomes UBIKPush.svc/SOAP, and one already ending in /SOAP is left unchanged.
			if(!pushURL.EndsWith("/SOAP")) pushURL += "/SOAP";
			// ServicePointManager's callback is static, so this applies to every HTTPS connection
			// in the process. It accepts a server certificate only when no SSL policy error is
			// reported.
			ServicePointManager.ServerCertificateValidationCallback = delegate (Object csender, X509Certificate cert, X509Chain chain, SslPolicyErrors error) {
				return error == SslPolicyErrors.None;
			};

			String token = Authentication.Get(context);
			// Without a supplied token, a generated one is used, and a warning is both logged and
			// sent to the debugger output.
			if(String.IsNullOrEmpty(token)) {
				token = CreateDebugToken();
				Kernel.UBIKKernel.LogWarning(MethodBase.GetCurrentMethod(), 102015, null, TOKEN_WARNING_TEXT);
				Debugger.Output(this, TOKEN_WARNING_TEXT);
			}

			UBIKPushClient client = new UBIKPushClient("WSHttpBinding_IUBIKPush", pushURL);
			// Added before any child is scheduled, since children find the client and token
			// through this property.
			context.Properties.Add(PushClientProperty.Name, new PushClientProperty(client, token));

			if(Activities.Count > 0) {
				context.ScheduleActivity(Activities[0], OnChildCompleted);
			}

			this.PushClient.Set(context, client);
			Result.Set(context, true);
		}

		/// <summary>
		/// Returns the text content of the root element of a newly generated RSA public key's XML,
		/// so each call yields a different value.
		/// </summary>
		private string CreateDebugToken() {
			var crypto = new RSACryptoServiceProvider();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(crypto.ToXmlString(false));
			return doc.ChildNodes[0].InnerText;
		}

		protected override void CacheMetadata(NativeActivityMetadata metadata) {
			base.CacheMetadata(metadata);
			metadata.SetChildrenCollection(Activities);
			metadata.SetVariablesCollection(Variables);
			metadata.AddImplementationVariable(current);

		}

		/// <summary>
		/// Schedules the next child after one completes. With three children, Execute starts child
		/// 0. Its completion schedules child 1 and sets current to 1; the next completion does the
		/// same for child 2. After child 2, index 3 is not below 3, so the scope completes.
		/// </summary>
		void OnChildCompleted(NativeActivityContext context, ActivityInstance completed) {
			Int32 index = current.Get(context) + 1;

			if(index < Activities.Count) {
				context.ScheduleActivity(Activities[index], OnChildCompleted);
				current.Set(context, index);
			}
		}
		protected override Boolean CanInduceIdle {
			get {
				return true;
			}
		}
	}

	#region Property
	/// <summary>
	/// Execution property whose Criteria getter always returns the same list instance, so callers
	/// add criteria to it directly.
	/// </summary>
	public class PushActivityProperty : NestedExecutionProperty<Boolean> {
		public const String Name = "PushActivityProperty";

		#region Properties
		private List<Service.DTO.V223.PushCriterion> m_criteria = new List<Service.DTO.V223.PushCriterion>();

		public List<Service.DTO.V223.PushCriterion> Criteria {
			get {
				return m_criteria;
			}
		}
		#endregion
	}
	#endregion //Property

}
