/*
 * Hides the soft keyboard of whichever activity is current by asking the system input method
 * manager to close input bound to that activity's decor view window token.
 */
using Fenrelor.App.Interfaces;
using Android.Views.InputMethods;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.AndroidKeyboardDismissalService))]

namespace Fenrelor.App.Droid.Dependency
{
    public class AndroidKeyboardDismissalService : IKeyboardDismissalService
    {
        public void DismissKeyboard()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            InputMethodManager inputMethodManager = (InputMethodManager)activity.ApplicationContext.GetSystemService(Android.Content.Context.InputMethodService);
            // NotAlways leaves the keyboard up if it was first shown with the forced flag.
            inputMethodManager.HideSoftInputFromWindow(activity.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
        }
    }
}
