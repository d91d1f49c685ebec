using Xamarin.Forms;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Shows or clears a badge on a page's toolbar item.
    /// </summary>
    public interface IToolbarItemBadgeService
    {
        void SetBadge(Page page, ToolbarItem item, bool showBadge, string value, Color backgroundColor, Color textColor);
    }
}
