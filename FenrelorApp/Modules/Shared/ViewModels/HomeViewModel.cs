using Fenrelor.App.Models;

namespace Fenrelor.App.Modules.Shared.ViewModels
{
    public class HomeViewModel
    {
        /// <summary>
        /// Title of the home page, which the app shows first.
        /// </summary>
        public const string DefaultTitle = "Home";

        public const MenuType DefaultMenuType = MenuType.Home;
    }
}
