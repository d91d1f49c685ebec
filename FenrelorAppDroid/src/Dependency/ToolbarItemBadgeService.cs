/*
 * Sets or clears a badge on the Android menu entry for a Forms toolbar item. It acts only when
 * page is the page currently shown in the HomePage detail NavigationPage, or that page's selected
 * tab. On the main thread, it maps the item's position in page.ToolbarItems to the same position
 * in MainActivity.ToolbarMenu and passes that menu item to BadgeDrawable.
 */
using System;
using Android.Graphics.Drawables;
using Android.Views;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Fenrelor.App.Droid.Drawables;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Modules.Shared.Views;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.ToolbarItemBadgeService))]

namespace Fenrelor.App.Droid.Dependency
{
    public class ToolbarItemBadgeService : IToolbarItemBadgeService
    {
        public void SetBadge(Page page, ToolbarItem item, bool showBadge, string value, Color backgroundColor, Color textColor)
        {
            var currentPage = ((Application.Current.MainPage as HomePage)?.Detail as NavigationPage)?.CurrentPage;

            if (currentPage is TabbedPage tabbedPage)
            {
                currentPage = tabbedPage.CurrentPage;
            }

            // Calls for any other page return without changing anything.
            if (currentPage == null || page != currentPage)
            {
                return;
            }

            // The menu is read on the UI thread, and the null and size checks run there when the
            // action executes.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (MainActivity.ToolbarMenu != null)
                {
                    var index = page.ToolbarItems.IndexOf(item);
                    if (index != -1)
                    {
                        // This relies on menu entries being in the same order as ToolbarItems; the
                        // size check keeps GetItem in range when the menu has fewer entries.
                        if (page.ToolbarItems.Count != 0 && MainActivity.ToolbarMenu.Size() > index)
                        {
                            var toolbarItem = MainActivity.ToolbarMenu.GetItem(index);
                            BadgeDrawable.SetBadgeText(CrossCurrentActivity.Current.Activity, toolbarItem, showBadge, value, backgroundColor.ToAndroid(), textColor.ToAndroid());
                        }
                    }
                }
            });
        }
    }
}
