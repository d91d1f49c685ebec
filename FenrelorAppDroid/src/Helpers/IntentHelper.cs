/*
 * Opens fixed destinations by sending ACTION_VIEW intents through the Forms context. One method
 * opens a web page URI, and the other opens a geo URI that a map app can handle.
 */
using Android.Content;
using Uri = Android.Net.Uri;
using System;
using Xamarin.Forms;
using Fenrelor.App.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Helpers.IntentHelper))]

namespace Fenrelor.App.Droid.Helpers
{
    public class IntentHelper : IIntentHelper
    {
        /// <summary>
        /// The sender and event arguments are ignored; the signature only makes the method fit an
        /// event handler.
        /// </summary>
        public void CallBrower(object sender, EventArgs args)
        {
            Uri uri = Uri.Parse("http://www.xamarin.com");
            Intent intent = new Intent(Intent.ActionView, uri);
            Xamarin.Forms.Forms.Context.StartActivity(intent);
        }

        public void CallMap(object sender, EventArgs args)
        {
            var uri = Uri.Parse("geo:34.265668, 108.953439");
            Intent intent = new Intent(Intent.ActionView, uri);
            Xamarin.Forms.Forms.Context.StartActivity(intent);
        }
    }
}
