/*
 * Declares asynchronous permission checks. One is a yes-or-no test for a permission key at an
 * optional site, and one is a batch check returning string-keyed arrays.
 */
using ALTEVEL.App.Common.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using ALTEVEL.App.Common.Enumerations;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
   public interface IPermissionService
    {
        Task<bool> HasPermission(int? siteId, PermissionKeyType permissionKeyType);
        Task<Dictionary<string, string[]>> CheckPermission(Permissions permissions);
    }
}
