using Xamarin.Forms;
using Fenrelor.App.Modules.Shared.ViewModels;
using Fenrelor.App.Services;

namespace Fenrelor.App.Modules.Shared.Views
{
    /// <summary>
    /// The app's main page: the menu, and the chosen page in a NavigationPage as the detail.
    /// </summary>
    public class HomePage : FlyoutPage
    {
        public HomePage()
        {
            Flyout = new ContentPage { Title = "Menu" };
            Detail = PagePoolHelper.Instance.GetDetailPage(HomeViewModel.DefaultMenuType);
        }
    }
}
