/*
 * Declares asynchronous location queries: paged listing, filtered listing, audit entries for
 * deleted locations, and lookup of a single location.
 */
using ALTEVEL.App.Common.Models;
using ALTEVEL.Domain.QueryableFilter.Filters.LocationFilter;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface ILocationService
    {
        //GetLocations
        Task<PageGenericityModel<Location>> GetLocations(int pageSize, int pageNumber, DateTime? lastModified = null);
        Task<PageGenericityModel<Location>> RetrieveLocationsV2(LocationFilter locationFilter);
        //CheckDeletedLocations
        Task<List<AuditLog>> CheckDeletedLocations(DateTime? lastModified = null);
        /// <summary>
        /// The location id is nullable, and pathDelimiter defaults to ~|~ unless the caller passes
        /// another string.
        /// </summary>
        Task<Location> RetrieveLocation(int? locationId, string pathDelimiter = "~|~");
    }
}
