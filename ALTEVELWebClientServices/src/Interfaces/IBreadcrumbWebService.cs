/*
 * Declares a contract that exposes a breadcrumb service address and syncs a list of breadcrumbs,
 * returning a list.
 */
using ALTEVEL.App.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
   public interface IBreadcrumbWebService
    {
        string BreadcrumbServiceUrl { get; }

        Task<List<Breadcrumb>> SyncBreadcrumbs(List<Breadcrumb> breadCrumbs);
    }
}
