/*
 * Declares the asset queries the client offers: lookups by id, barcode, position or keywords, plus
 * the cost centers, conditions, rates, meters and filters tied to assets. Paged results come back
 * as PageGenericityModel, and CreateMeterReadingsBatch is the one call here that sends a batch of
 * records.
 */
using ALTEVEL.App.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IAssetService
    {
        Task<List<SelectableAsset>> RetrieveClosestAssets(double latitude, double longitude, int categoryid);

        /// <summary>
        /// pathDelimiter defaults to the same delimiter string that WorkOrderService sends as its
        /// delimiter filter for work order parts.
        /// </summary>
        Task<Asset> RetrieveAsset(int assetId, bool isEdit = true, string pathDelimiter = "~|~");

        Task<List<Asset>> RetrieveAssetsByBarcode(string assetBarcode, bool hasParentPath = false, bool isToolCrib = false, string pathDelimiter = "~|~");

        Task<Asset> RetrieveAssetByBarcode(string assetBarcode);

        /// <summary>
        /// siteId is nullable on the site-scoped lookups, and RetrieveAssetConditions and
        /// RetrieveAssetFilters default it to null.
        /// </summary>
        Task<PageGenericityModel<CostCenter>> RetrieveCostCenters(int? siteId);

        Task<AssetCondition[]> RetrieveAssetConditions(int? siteId = null);

        Task<ToolCribRate[]> RetrieveEquipmentRates(long assetId);

        Task<List<MeterReading>> RetrieveAssetMeterReadings(int assetId);

        Task<PageGenericityModel<MeterTitle>> RetrieveAssetMeterTitles(int assetId);

        Task<PageGenericityModel<MeterReading>> CreateMeterReadingsBatch(List<MeterReading> meterReadings);

        Task<AssetFilters> RetrieveAssetFilters(int? siteId = null, string cultureName = "en-US");

        /// <summary>
        /// pageNumber, pageSize and keywords are required; every sort, site, location and position
        /// argument defaults to null, and isToolCrib defaults to false.
        /// </summary>
        Task<PageGenericityModel<Asset>> RetrieveAssetsByKeywords(int pageNumber,
            int pageSize, string keywords, double? longitude = null, double? latitude = null,
            SortBy selectedSortBy = null, string selectedOrderBy = null, Site selectedSite = null,
            Location selectedLocation = null, string sortByDistance = null, string orderByText = null, bool isToolCrib = false);

        /// <summary>
        /// Retrieve asset associated parts
        /// </summary>
        /// <param name="assetId">Asset ID</param>
        /// <returns><see cref="List{Int32}"/> part ids</returns>
        Task<List<int>> RetrieveAssociatedPartsIds(int assetId);

        /// <summary>
        /// Retrieve asset associated parts
        /// </summary>
        /// <param name="assetId">Asset ID</param>
        /// <returns><see cref="List{Part}"/> parts</returns>
        Task<List<Part>> RetrieveAssociatedParts(int assetId);
    }
}
