/*
 * Runs the push activities end to end against the in-memory push service. A class fixture opens
 * that service on a free loopback port. Each test puts its activities into a CreatePushScope that
 * points at the service URL, runs it with WorkflowInvoker, and then reads what the service stored
 * under the test's token. All tests in the class share the fixture, and so the service's Pushes
 * dictionary. Each test keeps to its own token, and tests that look across all tokens compare
 * counts from before and after the run.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;

using UBIK.Content.ACM;
using UBIK.Kernel;
using UBIK.Module.Push.PService;
using UBIK.PushService;
using UBIK.Service;
using UBIK.Service.DTO.V223;
using UBIK.Service.DTO.V243;
using Xunit;

namespace UBIK.Module.Push.Tests {
	public sealed class PushServiceFixture : IDisposable {
		public PushServiceFixture() {
			// Port 0 lets the operating system choose a free port, and the listener is stopped
			// right away so the service host can bind the port it reported.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			URL = String.Format("http://127.0.0.1:{0}/UBIKPush.svc", ((IPEndPoint)listener.LocalEndpoint).Port);
			listener.Stop();
			Host = PushService.PushService.Open(URL);
			// Open builds the host around a single service object, so SingletonInstance is the
			// same object whose Pushes dictionary the SOAP calls fill.
			Service = (PushService.PushService)Host.SingletonInstance;
		}

		public String URL { get; private set; }
		public ServiceHost Host { get; private set; }
		public PushService.PushService Service { get; private set; }

		/// <summary>
		/// xUnit disposes a class fixture once, after the last test of the class, so the host stays
		/// open for all of them.
		/// </summary>
		public void Dispose() {
			Host.Close();
		}
	}

	public class PushWorkflowTests : IClassFixture<PushServiceFixture> {
		private readonly PushServiceFixture push;
		/// <summary>
		/// xUnit creates a new test-class instance for each test, so every test gets its own GUID
		/// token and Pushes[token] holds only that test's updates.
		/// </summary>
		private readonly String token = Guid.NewGuid().ToString();

		public PushWorkflowTests(PushServiceFixture push) {
			this.push = push;
		}

		/// <summary>
		/// The authentication string becomes the key the tests later read in Pushes, and
		/// WorkflowInvoker.Invoke runs the scope synchronously and returns its out arguments by
		/// name, such as Result and PushClient.
		/// </summary>
		private IDictionary<String, Object> Run(String authentication, params Activity[] activities) {
			CreatePushScope scope = new CreatePushScope() { PushURL = push.URL, Authentication = authentication };
			foreach(Activity activity in activities) {
				scope.Activities.Add(activity);
			}
			return WorkflowInvoker.Invoke(scope);
		}

		/// <summary>
		/// Children added to a push activity are its criteria in the tests below, and the criteria
		/// array is checked in the same order as Activities.
		/// </summary>
		private static T Nest<T>(T activity, params Activity[] children) where T : PushBase {
			foreach(Activity child in children) {
				activity.Activities.Add(child);
			}
			return activity;
		}

		private PushUpdateDefinition[] Received() {
			// Throws KeyNotFoundException if nothing was pushed under this test's token, which
			// fails the test before any assertion runs.
			return push.Service.Pushes[token].ToArray();
		}

		[Fact]
		public void ScopeSendsItsChildrenInOrderUnderTheTokenAndHandsOutTheClient() {
			IDictionary<String, Object> outputs = Run(token, new PushContent() { UBIKObjectUID = Guid.NewGuid() }, new PushPopUpMessage() { UBIKObjectUID = Guid.NewGuid(), Header = "H" });
			Assert.Equal(true, outputs["Result"]);
			Assert.EndsWith(push.URL.Substring(7) + "/SOAP", ((UBIKPushClient)outputs["PushClient"]).Endpoint.Address.Uri.ToString());
			// The received Data types must follow the order of the scope's children: the content
			// hierarchy first, then the pop-up text.
			Assert.Equal(new[] { typeof(UpdateContentHierarchy), typeof(PopUpText) }, Received().Select(update => update.Data.GetType()));
		}

		[Fact]
		public void ScopeWithoutAuthenticationUsesAGeneratedDebugTokenAndLogsWarning102015() {
			// Pushes is shared with the other tests, so the generated token is found as the one
			// key added during this run rather than by a known value.
			List<String> tokensBefore = push.Service.Pushes.Keys.ToList();
			Run(null, new PushContent() { UBIKObjectUID = Guid.NewGuid() });
			String debugToken = Assert.Single(push.Service.Pushes.Keys.Except(tokensBefore));
			// Only the length is checked, and more than 100 characters sets the generated token
			// apart from the 36-character GUID tokens the other tests use.
			Assert.True(debugToken.Length > 100);
			// Warnings is a static list that lives for the whole process, so the check only asks
			// for some entry that starts with the warning id.
			Assert.Contains(UBIKKernel.Warnings, warning => warning.StartsWith("102015 "));
		}

		[Fact]
		public void PushContentSendsTheHierarchyFromTheUIDOrTheObjectWithAFreshPushID() {
			Guid uid = Guid.NewGuid(), objectUID = Guid.NewGuid();
			// The second PushContent sets only an object, with no UID and no depths, and its
			// expected depths of 0 match the Int32 default.
			Run(token, new PushContent() { UBIKObjectUID = uid, ChildrenDepth = 1, ParentDepth = 2 }, new PushContent() { UBIKObject = new BaseClass() { UID = objectUID } });
			UpdateContentHierarchy[] pushes = Received().Select(update => (UpdateContentHierarchy)update.Data).ToArray();
			Assert.Equal(new Guid?[] { uid, objectUID }, pushes.Select(content => content.StartingPoint.UID));
			Assert.Equal(new[] { 1, 0 }, pushes.Select(content => content.ChildrenDepth));
			Assert.Equal(new[] { 2, 0 }, pushes.Select(content => content.ParentDepth));
			// Two pushes in one run must get different PushIDs, and neither may be Guid.Empty.
			Assert.NotEqual(pushes[0].PushID, pushes[1].PushID);
			Assert.DoesNotContain(Guid.Empty, pushes.Select(content => content.PushID));
		}

		[Fact]
		public void PushPopUpMessageSendsItsTextWithDetailInformationFromTheObjectOrANonEmptyUID() {
			Guid uid = Guid.NewGuid(), objectUID = Guid.NewGuid();
			// There are three ways to set detail information: by object, by a non-empty UID, and
			// by Guid.Empty, which must give a null DetailInformation.
			Run(token,
				new PushPopUpMessage() { UBIKObject = new BaseClass() { UID = objectUID }, Header = "Alarm", TextLines = new[] { "one", "two" }, Style = PopUpTextStyleTypes.Warning },
				new PushPopUpMessage() { UBIKObjectUID = uid, Header = "By UID" },
				new PushPopUpMessage() { UBIKObjectUID = Guid.Empty, Header = "None" });
			PopUpText[] texts = Received().Select(update => (PopUpText)update.Data).ToArray();
			// StyleType travels as an Int32, so the enum is compared by its numeric value, which
			// is 1 for Warning.
			Assert.Equal((Int32)PopUpTextStyleTypes.Warning, texts[0].StyleType);
			Assert.Equal(new[] { "one", "two" }, texts[0].Text);
			Assert.Equal(new[] { "Alarm", "By UID", "None" }, texts.Select(text => text.Header));
			Assert.Equal(new Guid?[] { objectUID, uid, null }, texts.Select(text => text.DetailInformation));
		}

		[Fact]
		public void EachCriterionAddsItsCriterionByObjectOrByNameOrUID() {
			Guid login = Guid.NewGuid(), device = Guid.NewGuid();
			// One corner is used twice, and the fence criterion is only checked for carrying both
			// latitudes.
			GeoData corner = new GeoData() { Lat = 47.1, Lon = 15.4 };
			// The first push sets every criterion kind through an object, and the second sets four
			// kinds by name or UID with the login and device GUIDs swapped, so a criterion that
			// read the wrong input would fail.
			Run(token,
				Nest(new PushContent() { UBIKObjectUID = Guid.NewGuid() },
					new PushCriterionApplication() { Application = new ApplicationContext() { Name = "App" } },
					new PushCriterionContext() { Context = new Context() { Name = "Ctx" } },
					new PushCriterionLogin() { Login = new Login() { UID = login } },
					new PushCriterionSatellite() { Device = new SatelliteDevice() { UID = device } },
					new PushCriterionGeoFence() { GeoCorners = new List<GeoData>() { corner, corner } },
					new PushCriterionGeoRadius() { Latitude = 47.1, Longitude = 15.4, Radius = 250 },
					new PushCriterionSequential()),
				Nest(new PushPopUpMessage() { UBIKObjectUID = Guid.NewGuid(), Header = "H" },
					new PushCriterionApplication() { ApplicationName = "AppName" },
					new PushCriterionContext() { ContextName = "CtxName" },
					new PushCriterionLogin() { LoginUID = device },
					new PushCriterionSatellite() { DeviceUID = login }));
			// Both calls read the same stored list, where index 0 is the content push and index 1
			// the pop-up push, in the order they were sent.
			PushCriterion[] byObject = Received()[0].criteria, byName = Received()[1].criteria;
			Assert.Equal(7, byObject.Length);
			Assert.Equal("App", ((ApplicationCriterion)byObject[0]).Application);
			Assert.Equal("Ctx", ((ContextCriterion)byObject[1]).Context);
			Assert.Equal(login, ((LoginCriterion)byObject[2]).Login);
			Assert.Equal(device, ((SatelliteCriterion)byObject[3]).Device);
			Assert.Equal(new[] { 47.1, 47.1 }, ((GeoFenceCriterion)byObject[4]).Corners.Select(geo => geo.Lat));
			GeoRadiusCriterion radius = (GeoRadiusCriterion)byObject[5];
			// The radius criterion must carry Latitude as Center.Lat, Longitude as Center.Lon and
			// Radius unchanged, that is 47.1, 15.4 and 250.
			Assert.Equal(new[] { 47.1, 15.4, 250 }, new[] { radius.Center.Lat, radius.Center.Lon, radius.Radius });
			Assert.IsType<SequentialCriterion>(byObject[6]);
			Assert.Equal("AppName", ((ApplicationCriterion)byName[0]).Application);
			Assert.Equal("CtxName", ((ContextCriterion)byName[1]).Context);
			Assert.Equal(device, ((LoginCriterion)byName[2]).Login);
			Assert.Equal(login, ((SatelliteCriterion)byName[3]).Device);
		}

		[Fact]
		public void EmptyCriterionInputsAddNoCriterion() {
			// Each input is empty in its own way: unset, an empty string, Guid.Empty, an unset
			// list, and a NaN radius. None of them may add a criterion, and the criteria array
			// must still be there, because Assert.Empty fails on null.
			Run(token, Nest(new PushContent() { UBIKObjectUID = Guid.NewGuid() },
				new PushCriterionApplication(), new PushCriterionContext() { ContextName = "" }, new PushCriterionLogin() { LoginUID = Guid.Empty },
				new PushCriterionSatellite(), new PushCriterionGeoFence(), new PushCriterionGeoRadius() { Latitude = 1, Longitude = 2, Radius = Double.NaN }));
			Assert.Empty(Received().Single().criteria);
		}

		[Fact]
		public void PushActivityOutsideAScopeIsRefusedAndSendsNothing() {
			// Counts across all tokens, since an activity outside a scope has no token to look
			// under.
			Int32 before = push.Service.Pushes.Values.Sum(updates => updates.Count);
			// Invoked on its own, PushContent must fail workflow validation, and the count check
			// below confirms that nothing reached the service.
			InvalidWorkflowException refused = Assert.Throws<InvalidWorkflowException>(() => WorkflowInvoker.Invoke(new PushContent() { UBIKObjectUID = Guid.NewGuid() }));
			Assert.Equal("PushContent has to be embedded into a CreatePushScope activity", refused.Message);
			Assert.Equal(before, push.Service.Pushes.Values.Sum(updates => updates.Count));
		}

		[Fact]
		public void HandedOutClientGetsDebugInfoAndResetsThePushData() {
			// The PushClient output is still used after the workflow has ended, and all four
			// contract operations are called on it against the same service.
			UBIKPushClient client = (UBIKPushClient)Run(token, new PushPopUpMessage() { UBIKObjectUID = Guid.NewGuid(), Header = "Hello" })["PushClient"];
			Assert.Equal("Hello", ((PopUpText)client.GetPushData(token, null, new PushDataArguments()).Updates.Single().Data).Header);
			Assert.Equal(token, client.GetActivatedPushParameters(token).Token);
			// One pop-up was sent, so the stub's format string gives the count 1.
			Assert.Equal(String.Format("Token {0}: 1 updates", token), client.DebugInfo(token));
			client.Reset(token);
			// Once Reset has removed the token, GetPushData must return an empty Updates array,
			// not null or an error.
			Assert.Empty(client.GetPushData(token, null, new PushDataArguments()).Updates);
		}
	}
}
