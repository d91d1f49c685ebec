/*
 * Declares one asynchronous call that takes no arguments and returns a list of secure settings.
 */
using ALTEVEL.App.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
	public interface ISecureSettingsService
	{
		/// <summary>
		/// retrieve secure settings
		/// </summary>
		Task<List<SecureSetting>> RetrieveSecureSettings();
	}
}
