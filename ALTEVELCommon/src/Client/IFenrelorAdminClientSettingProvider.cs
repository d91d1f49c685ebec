/*
 * Supplies the current client's identifier and its full settings object.
 */
namespace ALTEVEL.Common.Client
{
    public interface IFenrelorAdminClientSettingProvider
    {
        string ClientId { get; }

        FenrelorAdminClientSetting GetClientSetting();
    }
}
