/*
 * Re-applies an input element's own text and placeholder colors to its native EditText each time
 * the element's IsEnabled property changes. Nothing is done on attach or detach, so colors are
 * touched only after the first change of the enabled state. Entry and Editor get both text and
 * hint colors, while TimePicker and DatePicker get only the text color. Any other element type is
 * left alone.
 */
using System;
using System.ComponentModel;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using Fenrelor.App.Effects;

[assembly: Xamarin.Forms.ExportEffect(typeof(Fenrelor.App.Droid.Effects.OverrideDisabledEntryColorEffect), nameof(Fenrelor.App.Droid.Effects.OverrideDisabledEntryColorEffect))]

namespace Fenrelor.App.Droid.Effects
{
    public class OverrideDisabledEntryColorEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // A control disposed before the change arrives throws ObjectDisposedException, which
            // is ignored.
            try
            {
                // Ends without change when either the native control or the element is missing.
                if (Control == null || Element == null)
                    return;

                // Only IsEnabled changes on a native EditText go on; the pattern match also binds
                // textField for the switch below.
                if (!args.PropertyName.Equals(Xamarin.Forms.Entry.IsEnabledProperty.PropertyName) ||
                    !(Control is EditText textField))
                    return;

                switch (Element)
                {
                    case Xamarin.Forms.Entry element:
                        textField.SetTextColor(element.TextColor.ToAndroid());
                        textField.SetHintTextColor(element.PlaceholderColor.ToAndroid());
                        break;

                    case Xamarin.Forms.Editor element:
                        textField.SetTextColor(element.TextColor.ToAndroid());
                        textField.SetHintTextColor(element.PlaceholderColor.ToAndroid());
                        break;

                    case Xamarin.Forms.TimePicker element:
                        textField.SetTextColor(element.TextColor.ToAndroid());
                        break;

                    case Xamarin.Forms.DatePicker element:
                        textField.SetTextColor(element.TextColor.ToAndroid());
                        break;
                }
            }
            catch (ObjectDisposedException)
            {

            }
        }

        protected override void OnDetached()
        {
        }
    }
}
