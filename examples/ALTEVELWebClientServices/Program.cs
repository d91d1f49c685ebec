/*
 * Calls each web client service against the server named on the command line, in sequence. One
 * shared ServiceHttpClient carries a bearer token fetched first. Later steps reuse earlier
 * results: labour and parts go to the work order just created, which is then read back. Only the
 * lookup of work order 999 is guarded, so any other failure ends the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Enumerations;
using ALTEVEL.App.Common.Models;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter;
using ALTEVEL.Web.Client;
using ALTEVEL.Web.Client.Services;
using Newtonsoft.Json.Linq;

namespace ALTEVEL.Web.Client.Services.Example
{
    /// <summary>
    /// Runs the jobs of the web client services against the web API stand-in (stubs/WebApi); the
    /// first argument is its address, e.g. http://127.0.0.1:5080. Signs in as the seeded user
    /// tech-1; the licence code header is sent as the client sends it.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var server = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
            string token;
            using (var http = new HttpClient())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["subject"] = "tech-1", ["audience"] = "api" });
                var reply = await http.PostAsync(server + "/connect/token", form);
                // EnsureSuccessStatusCode throws on a non-success reply, so no service call is
                // made without a token.
                token = (string)JObject.Parse(await reply.EnsureSuccessStatusCode().Content.ReadAsStringAsync())["access_token"];
            }
            // The HttpClient used for the token is already disposed; all the services share this
            // second one through the single ServiceHttpClient.
            var client = new ServiceHttpClient(new HttpClient()) { IsBearer = true, AccessToken = token, LicenseCode = "LIC-1001" };
            Console.WriteLine($"Token accepted: {await client.ValidateTokenAsync(server + "/api/securesettings")}");

            var parts = new PartService(client, server);
            var found = await parts.RetrieveParts(1, 10, new PartSearch { PartName = "pump" }, new PartFilter { SelectedActive = PartFilter.ActiveAll });
            Console.WriteLine($"Parts named pump: {string.Join(", ", found.Items.Select(part => part.PartNo))} of {found.TotalCount}");
            // Name is read straight off the result, so a null result for the bar code throws
            // NullReferenceException here.
            Console.WriteLine($"Part by bar code: {(await parts.RetrievePartByBarCode("4006381333955", "EAN13")).Name}");
            var search = new ALTEVEL.Domain.QueryableFilter.Filters.PartFilter.PartFilter();
            search.Site.Ids.AddValue(2);
            Console.WriteLine($"Parts of site 2: {string.Join(", ", (await parts.GetPartSearchesV2(search)).Items.Select(part => part.Name))}");

            var permissions = new PermissionService(client, server);
            // The same permission is asked for sites 1 and 2, and below the profiles of users 1
            // and 2, so two answers print side by side.
            Console.WriteLine($"May edit work orders at site 1: {await permissions.HasPermission(1, PermissionKeyType.WorkOrderEdit)}, at site 2: {await permissions.HasPermission(2, PermissionKeyType.WorkOrderEdit)}");
            var profiles = new QuickOrderEntryService(client, server);
            Console.WriteLine($"Mobile profiles of user 1: {(await profiles.RetrieveMobileProfiles(1)).Length}, of user 2: {(await profiles.RetrieveMobileProfiles(2)).Length}");
            Console.WriteLine($"Secure settings: {string.Join(", ", (await new SecureSettingsService(client, server).RetrieveSecureSettings()).Select(setting => setting.Name))}");

            var users = new UserService(client, server);
            // GetUser reads back the id just upserted, so the printed name shows whether the
            // upsert took.
            await users.UpsertUser("tech-7", new V2User { Name = "Kim Park" });
            Console.WriteLine($"User tech-7: {(await users.GetUser("tech-7")).Name}");

            var workOrders = new WorkOrderService(client, server);
            // The id in the returned work order, not any id sent, is used for the labour, the
            // parts and the read-back. The printed count comes from RetrieveWorkOrderParts.
            var workOrder = await workOrders.CreateWorkOrder(new WorkOrder { WorkOrderNo = "WO-EX", SiteId = 1, WOTypeId = 1 });
            await workOrders.AddWoLabor(workOrder.WorkOrderId, new WOLabor { Name = "Kim Park" });
            await workOrders.AddWoParts(workOrder.WorkOrderId, new[] { new WOPart { PartId = 1 } });
            Console.WriteLine($"Created {workOrder.WorkOrderNo} (id {workOrder.WorkOrderId}) with {(await workOrders.RetrieveWorkOrderParts(workOrder.WorkOrderId)).Count} part");
            var filter = new WorkOrderFilter();
            filter.Source.SiteId.AddValue(1);
            Console.WriteLine($"Work orders of site 1: {string.Join(", ", (await workOrders.RetrieveWorkOrders(filter)).Items.Select(item => item.WorkOrderNo))}");
            Console.WriteLine($"Statuses: first is {(await workOrders.RetrieveWorkOrderStatuses(workOrder.WorkOrderId)).Name}");

            var tasks = new TaskService(client, server);
            // This asks for the tasks of work order 1, not of the order created above.
            Console.WriteLine($"Tasks of WO-1: {string.Join(", ", (await tasks.RetrieveWorkOrderTasks(1)).Select(task => task.Name))}");

            var requests = new WorkRequestService(client, server);
            var added = await requests.AddMyRequest(new WorkOrderForEdit { WorkOrder = new WorkOrder { WorkOrderNo = "REQ-EX" } });
            // Only the numeric status code of the reply is printed.
            Console.WriteLine($"Service request added: {(int)added.StatusCode}");
            // Only HttpRequestException is caught, and its StatusCode prints empty when the
            // exception carries none. Other exceptions still end the run.
            try
            {
                await workOrders.RetrieveWorkOrderV2(999);
            }
            catch (HttpRequestException exception)
            {
                Console.WriteLine($"Unknown work order: {exception.StatusCode}");
            }
        }
    }
}
