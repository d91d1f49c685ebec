/*
 * Declares asynchronous retrieval of mobile startup data, chosen by filter options, along with
 * reference lists.
 */
using ALTEVEL.App.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IInitializationService
    {
        Task<InitializationItems> GetMobileInitializationData(MobileInitializationFilterOptions options);
        /// <summary>
        /// Field titles are requested for one culture, identified by a byte id.
        /// </summary>
        Task<List<FieldTitle>> GetFieldTitles(byte cultureId);
        Task<List<Culture>> RetrieveCultures();
        Task<PageGenericityModel<WOType>> GetWOTypesWithDepartments();
    }
}
