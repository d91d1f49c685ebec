using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Fenrelor.App.Modules.Shared.Views
{
    public class BasePage : ContentPage
    {
        /// <summary>
        /// When set, a back press asks it first and leaves the page only when it answers true.
        /// </summary>
        public Func<Task<bool>> BackButtonShouldDiscardAction { get; set; }
    }
}
