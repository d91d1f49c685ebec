using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Fenrelor.App.Models;
using Fenrelor.App.Modules.Shared.ViewModels;
using Fenrelor.App.Modules.Shared.Views;

namespace Fenrelor.App.Services
{
    /// <summary>
    /// Keeps one page per menu type, so going back to a menu entry reuses its page.
    /// </summary>
    public class PagePoolHelper
    {
        private readonly Dictionary<MenuType, Page> _pages = new Dictionary<MenuType, Page>();

        public static PagePoolHelper Instance { get; } = new PagePoolHelper();

        /// <summary>
        /// The pooled page of that menu type, made when there is none, in a NavigationPage
        /// that carries its title.
        /// </summary>
        public NavigationPage GetDetailPage(MenuType menuType)
        {
            if (!_pages.TryGetValue(menuType, out var page))
            {
                // Home is the only menu type.
                page = new BasePage { Title = HomeViewModel.DefaultTitle };
                _pages[menuType] = page;
            }

            return new NavigationPage(page) { Title = page.Title };
        }

        /// <summary>
        /// Shows the page of that menu type as the detail of the HomePage on screen. With
        /// clearPool the pooled pages are dropped first, so the page is made anew.
        /// </summary>
        public Task RedirectTo(MenuType menuType, bool clearPool)
        {
            if (clearPool)
            {
                _pages.Clear();
            }

            if (Application.Current.MainPage is HomePage homePage)
            {
                homePage.Detail = GetDetailPage(menuType);
            }

            return Task.CompletedTask;
        }
    }
}
