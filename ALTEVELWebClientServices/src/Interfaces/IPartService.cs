/*
 * Declares asynchronous part lookups: paged searches, and retrieval by barcode, by id, and of the
 * locations holding a part.
 */
using ALTEVEL.App.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IPartService
    {
        /// <summary>
        /// Two different PartFilter types are in use, so each parameter names its full namespace.
        /// </summary>
        Task<PageGenericityModel<Part>> RetrieveParts(int pageNumber, int pageSize, PartSearch partSearch, ALTEVEL.App.Common.Models.PartFilter partFilter);
        Task<Part> RetrievePartByBarCode(string barCode, string barCodeType);
        Task<Part> RetrievePart(int partId);
        Task<List<PartLocation>> RetrieveLocationsByPartId(int partId);
        Task<PageGenericityModel<Part>> GetPartSearchesV2(ALTEVEL.Domain.QueryableFilter.Filters.PartFilter.PartFilter partFilter);
    }
}
