/*
 * Declares asynchronous lookups in both directions between coordinates and addresses.
 */
using ALTEVEL.App.Common.Models;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IGeocodeService
    {
        /// <summary>
        /// Both coordinates are nullable and default to zero when the caller leaves them out.
        /// </summary>
        Task<PageGenericityModel<SelectableAddress>> GetAddressByGeoLocation(double? latitude = 0, double? longitude = 0);

        Task<AddressItems> GetLocationByAddress(string fullStreetName, string houseNumber, string city, string state, string zip, long fieldType);
    }
}
