/*
 * Fetches parts from the server through the inherited Get and Post helpers. RetrieveParts turns
 * the optional search and filter objects into string filters plus paging on one QueryParams. The
 * other lookups pass fixed routes or small filter sets, and GetPartSearchesV2 posts the filter
 * object itself and deserializes the JSON reply.
 */
using System.Threading.Tasks;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using ALTEVEL.App.Common.Models;
using Newtonsoft.Json;

namespace ALTEVEL.Web.Client.Services
{
    public class PartService : HttpClientBase, IPartService
    {
        public PartService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<PageGenericityModel<Part>> RetrieveParts(int pageNumber, int pageSize, PartSearch partSearch, PartFilter partFilter)
        {
            // Paging is set before any filter, so a call with a null search and a null filter
            // still sends page number and size.
            var queryParams = new QueryParams { Filters = new System.Collections.Generic.Dictionary<string, string>(), Page = new Page { PageNumber = pageNumber, PageSize = pageSize } };
            if (partSearch != null)
            {
                // Each text field is added only when non-empty; for example PartName "" and PartNo
                // "A1" yield a single filter, partNo with the value A1.
                if (!string.IsNullOrEmpty(partSearch.PartName))
                {
                    queryParams.Filters.Add("partName", partSearch.PartName);
                }
                if (!string.IsNullOrEmpty(partSearch.PartNo))
                {
                    queryParams.Filters.Add("partNo", partSearch.PartNo);
                }
                if (!string.IsNullOrEmpty(partSearch.BarCode))
                {
                    queryParams.Filters.Add("barcode", partSearch.BarCode);
                }
                if (!string.IsNullOrEmpty(partSearch.Description))
                {
                    queryParams.Filters.Add("description", partSearch.Description);
                }
            }
            if (partFilter != null)
            {
                if (partFilter.SelectedSortBy != null)
                {
                    queryParams.Page.SortBy = partFilter.SelectedSortBy.SortByValue;
                }
                // IsDesc is copied from the filter only when some order-by text is chosen;
                // otherwise Page.IsDesc keeps its default.
                if (!string.IsNullOrWhiteSpace(partFilter.SelectedOrderBy))
                {
                    queryParams.Page.IsDesc = partFilter.IsDesc;
                }
                // An id of 0 counts as no selection, so site, category and location filters are
                // added only for nonzero ids.
                if (partFilter.SelectedSite != null && partFilter.SelectedSite.SiteId != 0)
                {
                    queryParams.Filters.Add("siteId", partFilter.SelectedSite.SiteId.ToString());
                }
                if (partFilter.SelectedCategory != null && partFilter.SelectedCategory.CategoryId != 0)
                {
                    queryParams.Filters.Add("categoryId", partFilter.SelectedCategory.CategoryId.ToString());
                }
                if (partFilter.SelectedLocation != null && partFilter.SelectedLocation.LocationId != 0)
                {
                    queryParams.Filters.Add("locationId", partFilter.SelectedLocation.LocationId.ToString());
                }
                // Sends active=False when the choice is No and active=True otherwise, but only
                // when a value is chosen and it isn't set to All.
                if (!string.IsNullOrWhiteSpace(partFilter.SelectedActive) && partFilter.SelectedActiveNotSetToAll)
                {
                    queryParams.Filters.Add("active", partFilter.SelectedActiveSetToNo ? bool.FalseString : bool.TrueString);
                }                
            }
            return await Get<PageGenericityModel<Part>>("api/parts", queryParams);
        }

        public async Task<Part> RetrievePartByBarCode(string barCode, string barCodeType)
        {
            // Both keys are always added, even when barCode or barCodeType is null.
            return await Get<Part>("api/partbarcode", new QueryParams
            {
                Filters = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"barCode", barCode},
                    {"barCodeType", barCodeType}
                }
            });
        }

        public async Task<Part> RetrievePart(int partId)
        {
            return await Get<Part>(string.Format("api/parts/{0}", partId), null);
        }

        public async Task<System.Collections.Generic.List<PartLocation>> RetrieveLocationsByPartId(int partId)
        {
            var queryParams = new QueryParams { Filters = new System.Collections.Generic.Dictionary<string, string>() };
            // IncludeNulls is sent as the text False taken from bool.FalseString.
            queryParams.Filters.Add("IncludeNulls", bool.FalseString);
            return await Get<System.Collections.Generic.List<PartLocation>>(string.Format("api/parts/{0}/partlocations", partId), queryParams);
        }

        public async Task<PageGenericityModel<Part>> GetPartSearchesV2(ALTEVEL.Domain.QueryableFilter.Filters.PartFilter.PartFilter partFilter)
        {
            // The filter is sent as the request body; the reply is read as a string and
            // deserialized here without checking its status code.
            var response = await Post("api/v2/parts/searches", partFilter);
            var responseString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<PageGenericityModel<Part>>(responseString);
        }
    }
}
