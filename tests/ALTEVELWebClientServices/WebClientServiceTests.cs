/*
 * Tests drive the web client services for parts, permissions, mobile profiles, secure settings,
 * tasks, users, work requests and work orders through ServiceHttpClient against the WebApiServer
 * class fixture. xUnit shares one fixture across the whole class but builds a new test instance,
 * and so a new client, for each test. Each test pairs a service with that client and the server
 * URL, then asserts on the data the server answers with. Tests that write data (work orders,
 * users, requests) read it back through the same service, so they rely on the server keeping state
 * between calls. CreateClient also builds clients for a second user, an expired token and no
 * token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Enumerations;
using ALTEVEL.App.Common.Models;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter;
using ALTEVEL.Web.Client;
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services;
using Xunit;
using QueryablePartFilter = ALTEVEL.Domain.QueryableFilter.Filters.PartFilter.PartFilter;

namespace Enterprise.Tests.WebClient
{
    /// <summary>
    /// Each service through ServiceHttpClient against the web API stand-in, signed in as tech-1.
    /// </summary>
    public class WebClientServiceTests : IClassFixture<WebApiServer>
    {
        /// <summary>
        /// Sent with every client built here, including the tech-2 client and the client with no
        /// token, so only the token differs between them.
        /// </summary>
        private const string LicenseCode = "LIC-1001";
        private readonly WebApiServer _server;
        private readonly IHttpClient _client;

        public WebClientServiceTests(WebApiServer server)
        {
            _server = server;
            // Runs once per test, so each test gets a fresh client whose token is issued by the
            // shared fixture server.
            _client = CreateClient(server.GetToken("tech-1", "technician", "api"), LicenseCode);
        }

        /// <summary>
        /// Builds a client that sends the token as a bearer token together with the license code;
        /// passing null gives a client with no token.
        /// </summary>
        private static IHttpClient CreateClient(string token, string licenseCode)
        {
            return new ServiceHttpClient(new HttpClient()) { IsBearer = true, AccessToken = token, LicenseCode = licenseCode };
        }

        [Fact]
        public async Task PartService_FindsPartsBySearchFilterPageBarCodeAndId()
        {
            var service = new PartService(_client, _server.Url);
            // Inactive parts at site 1 whose name matches "pump": only part 2 is expected back.
            var inactive = await service.RetrieveParts(1, 10, new PartSearch { PartName = "pump" },
                new PartFilter { SelectedSite = new Site { SiteId = 1 }, SelectedActive = PartFilter.ActiveNo });
            // Page 2 with a page size of 1, sorted by PartNo descending over active and inactive
            // parts: the single item on that page is part 2, out of 3 matches in total.
            var sorted = await service.RetrieveParts(2, 1, new PartSearch { Description = "e" },
                new PartFilter { SelectedSortBy = new SortBy { SortByValue = "PartNo" }, SelectedOrderBy = "Descending", IsDesc = true, SelectedActive = PartFilter.ActiveAll });
            // The alias keeps the queryable filter apart from the model PartFilter used in the
            // calls above.
            var search = new QueryablePartFilter();
            // Name beginning with "Pump" at site 1 is expected to match parts 1 and 2.
            search.Name.AddValue("Pump", StringFilter.FilterMatchType.BeginsWith);
            search.Site.Ids.AddValue(1);

            Assert.Equal(new[] { 2 }, inactive.Items.Select(part => part.PartId));
            Assert.Equal((2, 3), (sorted.Items.Single().PartId, sorted.TotalCount));
            Assert.Equal(3, (await service.RetrievePartByBarCode("4006381333955", "EAN13")).PartId);
            Assert.Equal("PI-200", (await service.RetrievePart(2)).PartNo);
            Assert.Equal(new[] { 1, 2 }, (await service.RetrieveLocationsByPartId(1)).Select(location => location.LocationId));
            Assert.Equal(new[] { 1, 2 }, (await service.GetPartSearchesV2(search)).Items.Select(part => part.PartId));
        }

        [Fact]
        public async Task PermissionProfileAndSettingServices_AnswerFromStoredData()
        {
            var permissions = new PermissionService(_client, _server.Url);
            var profiles = new QuickOrderEntryService(_client, _server.Url);

            // tech-1 may edit work orders at site 1 but not at site 2, and a null site id still
            // answers true for PartView.
            Assert.True(await permissions.HasPermission(1, PermissionKeyType.WorkOrderEdit));
            Assert.False(await permissions.HasPermission(2, PermissionKeyType.WorkOrderEdit));
            Assert.True(await permissions.HasPermission(null, PermissionKeyType.PartView));
            // The result maps each permission key's name to the site ids, as strings, where it is
            // granted: PartView at both sites, WorkOrderEdit at site 1 only, which matches the
            // HasPermission checks above.
            var granted = await permissions.CheckPermission(new Permissions
            {
                PermissionKeyTypes = new List<PermissionKeyType> { PermissionKeyType.PartView, PermissionKeyType.WorkOrderEdit },
                SiteIds = new List<int> { 1, 2 }
            });
            Assert.Equal(new[] { "1", "2" }, granted["PartView"]);
            Assert.Equal(new[] { "1" }, granted["WorkOrderEdit"]);
            Assert.Equal("Pump room", (await profiles.RetrieveMobileProfiles(1)).Single().Name);
            Assert.Empty(await profiles.RetrieveMobileProfiles(2));
            Assert.Contains(await new SecureSettingsService(_client, _server.Url).RetrieveSecureSettings(), setting => setting.Name == "SupportEmail");
        }

        [Fact]
        public async Task TaskService_ReadsAndUpdatesTasks()
        {
            var service = new TaskService(_client, _server.Url);
            // The body sets no WorkOrderId, yet the result carries work order 1, so the server
            // takes it from the first argument.
            var updated = await service.UpdateTask(1, 2, new WOTask { TaskId = 2, Name = "Fit new seal" });

            Assert.Equal((2, 1L), (updated.TaskId, updated.WorkOrderId));
            Assert.Equal("Fit new seal", (await service.RetrieveTask(2)).Name);
            Assert.Equal(new[] { 1, 2 }, (await service.RetrieveWorkOrderTasks(1)).Select(task => task.TaskId));
        }

        [Fact]
        public async Task UserService_UpsertsUpdatesAndReadsUser()
        {
            var service = new UserService(_client, _server.Url);
            var created = await service.UpsertUser("tech-9", new V2User { Name = "Sam Lee" });
            // A second upsert with the same subject id returns the same UserId, so it updates the
            // existing user instead of adding another.
            var upserted = await service.UpsertUser("tech-9", new V2User { Name = "Sam J. Lee" });
            await service.UpdateUser("tech-9", new V2User { Name = "Samuel Lee" });

            Assert.Equal((created.UserId, "tech-9"), (upserted.UserId, upserted.SubId));
            Assert.Equal("Samuel Lee", (await service.GetUser("tech-9")).Name);
        }

        [Fact]
        public async Task WorkRequestService_KeepsRequestsOfTheirRequester()
        {
            var service = new WorkRequestService(_client, _server.Url);
            // AddMyRequest hands back the raw response, so the new id has to be read by
            // deserializing its body with Newtonsoft.Json.
            var response = await service.AddMyRequest(new WorkOrderForEdit { WorkOrder = new WorkOrder { WorkOrderNo = "REQ-1" } });
            var id = Newtonsoft.Json.JsonConvert.DeserializeObject<WorkOrderForEdit>(await response.Content.ReadAsStringAsync()).WorkOrder.WorkOrderId;
            await service.UpdateMyRequest(new WorkOrderForEdit { WorkOrder = new WorkOrder { WorkOrderId = id, WorkOrderNo = "REQ-1A" } });
            // Same service, but signed in as tech-2; reading tech-1's request must throw
            // HttpRequestException, so RetrieveMyRequest raises on a non-success status.
            var other = new WorkRequestService(CreateClient(_server.GetToken("tech-2", "technician", "api"), LicenseCode), _server.Url);

            Assert.Equal("REQ-1A", (await service.RetrieveMyRequest(id)).WorkOrderNo);
            await Assert.ThrowsAsync<HttpRequestException>(() => other.RetrieveMyRequest(id));
        }

        [Fact]
        public async Task WorkOrderService_CreatesAndUpdatesWorkOrders()
        {
            var service = new WorkOrderService(_client, _server.Url);
            var edit = await service.AddWorkOrder(new WorkOrderForEdit { WorkOrder = new WorkOrder { WorkOrderNo = "WO-A", SiteId = 1 } });
            var id = edit.WorkOrder.WorkOrderId;
            await service.UpdateWorkOrder(id, new WorkOrderForEdit { WorkOrder = new WorkOrder { WorkOrderNo = "WO-B", SiteId = 1 } });
            // The V2 add and update keep the same WorkOrderId and return the updated number, as
            // checked further down.
            var v2 = await service.AddWorkOrderV2(new WorkOrderV2 { WorkOrderNo = "WO-V2" });
            var v2Updated = await service.UpdateWorkOrderV2(v2.WorkOrderId, new WorkOrderV2 { WorkOrderNo = "WO-V2B" });
            var created = await service.CreateWorkOrder(new WorkOrder { WorkOrderNo = "WO-C", SiteId = 1 });
            await service.UpdateWorkOrderOriginUser(id, new OriginUserInfo { UserId = 1, Name = "Dana Field" });
            // The custom field is sent without an index; after the sync, the stored field is
            // expected to have FieldIndex 0.
            var sync = await service.SyncDataForWorkOrder(new WorkOrderForSync
            {
                WorkOrderForEdit = new WorkOrderForEdit { WorkOrder = new WorkOrder { WorkOrderId = created.WorkOrderId, CustomFields = new List<CustomField> { new CustomField { Name = "Crew" } } } }
            }, "en-US");

            Assert.True(sync.IsSuccessStatusCode);
            var stored = await service.RetrieveWorkOrderV2(id);
            Assert.Equal(("WO-B", "Dana Field"), (stored.WorkOrderNo, stored.OriginUser.Name));
            Assert.Equal(("WO-V2B", v2.WorkOrderId), (v2Updated.WorkOrderNo, v2Updated.WorkOrderId));
            // This V2 work order was created without a SiteId, and the test expects no edit
            // permission on it.
            Assert.False(await service.HasWOEditPermission(v2.WorkOrderId, null));
            Assert.Equal(0, (await service.RetrieveWorkOrderV2(created.WorkOrderId)).CustomFields.Single().FieldIndex);
        }

        [Fact]
        public async Task WorkOrderService_ReadsWorkOrderAndItsData()
        {
            var service = new WorkOrderService(_client, _server.Url);

            Assert.Equal("WO-1", (await service.RetrieveFullWorkOrder(1, "WO-1")).WorkOrderNo);
            // The always-true "is var" pattern names the result inline so that both the id and the
            // echoed culture name can be compared in one tuple.
            Assert.Equal((1L, "de-DE"), ((await service.RetrieveWorkOrderForDownload(1, "de-DE")) is var download ? (download.WorkOrder.WorkOrderId, download.CultureName) : default));
            Assert.Equal("Open", (await service.RetrieveWorkOrderStatuses(2)).Name);
            Assert.Equal(new[] { "Corrective" }, (await service.RetrieveWorkBasicDatas(1)).WoTypes.Select(type => type.Name));
            // WO-1 is editable but WO-2 is not; the filter test finds WO-2 at site 2, where tech-1
            // lacks WorkOrderEdit.
            Assert.True(await service.HasWOEditPermission(1, null));
            Assert.False(await service.HasWOEditPermission(2, null));
            var fields = await service.RetrieveWorkOrderCustomFields(1, 1L, null, null, null, null);
            // Work order 1 has two custom fields, and the second has no value.
            Assert.Equal(new[] { "Night", null }, fields.CustomFields.Select(field => field.Value));
            // With third argument 2, only WO type 2 comes back.
            Assert.Equal(new[] { 2 }, (await service.RetrieveWoTypes(1, 10, 2)).Items.Select(type => type.WOTypeId));
            // With the two extra arguments, one reading (133.0) is returned out of a total of two;
            // without them, both readings come back.
            var readings = await service.RetrieveWorkOrderMeterReadingsV2(1, 2, 1);
            Assert.Equal((133.0, 2), (readings.Items.Single().Reading, readings.TotalCount));
            Assert.Equal(2, (await service.RetrieveWorkOrderMeterReadingsV2(1)).Items.Count);
            Assert.Equal("seal.jpg", (await service.RetrieveWorkOrderMediums(1)).Single().Name);
        }

        [Fact]
        public async Task WorkOrderService_SearchesByFilter()
        {
            var service = new WorkOrderService(_client, _server.Url);
            var filter = new WorkOrderFilter();
            filter.Source.SiteId.AddValue(2);
            var sorted = new WorkOrderFilter();
            sorted.WOType.WOTypeId.AddValue(1);
            sorted.WOType.WOTypeId.AddValue(2);
            // WO-2 at site 2 is expected to come before WO-1, so true gives a descending sort by
            // site id.
            sorted.Source.SiteId.AddToSortBy(true);

            Assert.Equal(new[] { "WO-2" }, (await service.RetrieveWorkOrders(filter)).Items.Select(workOrder => workOrder.WorkOrderNo));
            // CheckWorkOrdersById returns only the matching ids, here [2] for site 2.
            Assert.Equal(new[] { 2 }, (await service.CheckWorkOrdersById(filter)).Items);
            Assert.Equal(new[] { "WO-2", "WO-1" }, (await service.RetrieveWorkOrders(sorted)).Items.Select(workOrder => workOrder.WorkOrderNo));
        }

        [Fact]
        public async Task WorkOrderService_AddsReadsAndReturnsParts()
        {
            var service = new WorkOrderService(_client, _server.Url);
            // A new work order starts with no parts, so the counts below do not depend on other
            // tests.
            var id = (await service.CreateWorkOrder(new WorkOrder { WorkOrderNo = "WO-P" })).WorkOrderId;
            var added = await service.AddWoParts(id, new[] { new WOPart { PartId = 1 }, new WOPart { PartId = 3 } });
            var parts = await service.RetrieveWorkOrderParts(id);
            // Returning the first part (part 1) leaves only part 3, as the paged read below shows
            // with a total of 1.
            var returned = await service.ReturnWoPart(id, parts[0]);
            var page = await service.RetrieveWorkOrderPartsV2(id, 1, 10);

            Assert.True(added.IsSuccessStatusCode && returned.IsSuccessStatusCode);
            Assert.Equal(new[] { 1, 3 }, parts.Select(part => part.PartId));
            Assert.Equal((3, 1), (page.Items.Single().PartId, page.TotalCount));
        }

        [Fact]
        public async Task WorkOrderService_RecordsLaborEquipmentAndMedia()
        {
            var service = new WorkOrderService(_client, _server.Url);
            var id = (await service.CreateWorkOrder(new WorkOrder { WorkOrderNo = "WO-L" })).WorkOrderId;
            // Labor is added three ways: with the work order id as an argument, with it in each
            // item, and singly; the second call's result supplies the id used below.
            await service.AddWoLabors(id, new[] { new WOLabor { Name = "Ann" } });
            var labors = await service.AddWoLabors(new[] { new WOLabor { WorkOrderId = id, Name = "Ben" } });
            await service.AddWoLabor(id, new WOLabor { Name = "Cy" });
            var update = await service.UpdateWoLabor(id, new WOLabor { WOLaborId = labors[0].WOLaborId, Name = "Benjamin" });
            // DeleteWoLabor returns the response rather than throwing, so deleting the same labor
            // again yields NotFound.
            var delete = await service.DeleteWoLabor(labors[0]);
            var equipment = await service.AddWoEquipment(new[] { new WOToolCrib { WorkOrderId = id, Name = "Lift" } });
            await service.CreateWorkOrderMedia(id, new List<Medium> { new Medium { Name = "before.jpg" } });

            Assert.True(update.IsSuccessStatusCode && delete.IsSuccessStatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await service.DeleteWoLabor(labors[0])).StatusCode);
            Assert.Equal((id, "Lift"), (equipment.Single().WorkOrderId, equipment.Single().Name));
            Assert.Equal("before.jpg", (await service.RetrieveWorkOrderMediums(id)).Single().Name);
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public async Task ServiceHttpClient_SendsTokenAndLicenseCode(bool expired, bool accepted)
        {
            // A negative lifetime gives a token that has already expired, and ValidateTokenAsync
            // is then expected to answer false.
            var client = CreateClient(_server.GetToken("tech-1", "technician", "api", expired ? -60 : 3600), LicenseCode);

            Assert.Equal(accepted, await client.ValidateTokenAsync(_server.Url + "/api/securesettings"));
        }

        [Fact]
        public async Task Services_PassUnsuccessfulStatusOnAsTheCodeSays()
        {
            var service = new WorkOrderService(_client, _server.Url);

            // RetrieveWorkOrderV2 throws on a missing work order, while AddWoLabor passes the
            // NotFound status back.
            await Assert.ThrowsAsync<HttpRequestException>(() => service.RetrieveWorkOrderV2(999));
            Assert.Equal(HttpStatusCode.NotFound, (await service.AddWoLabor(999, new WOLabor())).StatusCode);
            // With no token, RetrieveMobileProfiles gives an empty list instead of throwing.
            Assert.Empty(await new QuickOrderEntryService(CreateClient(null, LicenseCode), _server.Url).RetrieveMobileProfiles(1));
        }
    }
}
