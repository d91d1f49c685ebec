/*
 * Underlines the text of a native TextView by setting the underline bit in its paint flags while
 * the effect is attached, and clears that bit on detach. The bit is set again whenever the label's
 * Text or FormattedText changes. Other paint flags are left as they were.
 */
using System.ComponentModel;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportEffect(typeof(Fenrelor.App.Droid.Effects.UnderlineEffect), nameof(Fenrelor.App.Droid.Effects.UnderlineEffect))]

namespace Fenrelor.App.Droid.Effects
{
    public class UnderlineEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            SetUnderline(true);
        }
        protected override void OnDetached()
        {
            SetUnderline(false);
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            if (args.PropertyName == Xamarin.Forms.Label.TextProperty.PropertyName || 
                args.PropertyName == Xamarin.Forms.Label.FormattedTextProperty.PropertyName)
            {
                SetUnderline(true);
            }
        }

        private void SetUnderline(bool underlined)
        {
            try
            {
                // A control that is not a TextView makes this cast throw; like any other failure,
                // it is logged to the console and the flags stay unchanged.
                var control = (TextView)Control;

                if (underlined)
                    control.PaintFlags |= PaintFlags.UnderlineText;
                else
                    control.PaintFlags &= ~PaintFlags.UnderlineText;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Cannot underline Label. Error: {0}", ex.Message);
            }
        }
    }
}
