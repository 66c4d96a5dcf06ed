// Stands in for the UBIK push service: hosts the module's own contract IUBIKPush and keeps the pushes it is sent in memory, per token.
using System;
using System.Collections.Generic;
using System.ServiceModel;

using UBIK.Module.Push.PService;
using UBIK.Service.DTO.V223;

namespace UBIK.PushService {
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class PushService : IUBIKPush {
		public readonly Dictionary<String, List<PushUpdateDefinition>> Pushes = new Dictionary<String, List<PushUpdateDefinition>>();

		public Boolean AddPushData(String token, PushUpdateDefinition data) {
			lock(Pushes) {
				if(!Pushes.ContainsKey(token)) {
					Pushes.Add(token, new List<PushUpdateDefinition>());
				}
				Pushes[token].Add(data);
			}
			return true;
		}

		public PushEnvelope GetPushData(String token, String knownPushStatus, PushDataArguments arguments) {
			lock(Pushes) {
				return new PushEnvelope() { Updates = Pushes.ContainsKey(token) ? Pushes[token].ToArray() : new PushUpdateDefinition[0] };
			}
		}

		public PushParameterInformation GetActivatedPushParameters(String token) {
			return new PushParameterInformation() { Token = token };
		}

		public void Reset(String token) {
			lock(Pushes) {
				Pushes.Remove(token);
			}
		}

		public String DebugInfo(String token) {
			return String.Format("Token {0}: {1} updates", token, GetPushData(token, null, null).Updates.Length);
		}

		public static ServiceHost Open(String baseAddress) {
			ServiceHost host = new ServiceHost(new PushService(), new Uri(baseAddress));
			host.AddServiceEndpoint(typeof(IUBIKPush), new WSHttpBinding(SecurityMode.None), "SOAP");
			host.Open();
			return host;
		}

		public static void Main(String[] args) {
			using(ServiceHost host = Open(args.Length > 0 ? args[0] : "http://127.0.0.1:8733/UBIKPush.svc")) {
				Console.WriteLine("UBIK push service stand-in listening on {0}/SOAP until standard input ends", host.BaseAddresses[0]);
				Console.In.ReadToEnd();
			}
		}
	}
}
