/*
 * Shows a placeholder in a picker's native EditText using the attached PickerPlaceholder value.
 * The hint present at attach is stored and put back on detach. Any change to the attached
 * placeholder property updates the hint. If the native control is not an EditText, every step does
 * nothing.
 */
using System.ComponentModel;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using Fenrelor.App.Effects;

[assembly: Xamarin.Forms.ExportEffect(typeof(Fenrelor.App.Droid.Effects.PickerPlaceholderEffect), nameof(Fenrelor.App.Droid.Effects.PickerPlaceholderEffect))]

namespace Fenrelor.App.Droid.Effects
{
    public class PickerPlaceholderEffect : PlatformEffect
    {
        private string _initialPlaceholder;
        /// <summary>
        /// This property is recomputed on each read, so it is null-checked at every use.
        /// </summary>
        private EditText ControlEditText => Control as EditText;

        protected override void OnAttached()
        {
            if (ControlEditText != null)
            {
                _initialPlaceholder = ControlEditText.Hint;
                ControlEditText.Hint = PickerPlaceholder.GetPlaceholder(Element);
            }
        }

        protected override void OnDetached()
        {
            // Restoring the hint on a disposed control throws ObjectDisposedException, which is
            // ignored.
            try
            {
                if (ControlEditText != null)
                    ControlEditText.Hint = _initialPlaceholder;
            }
            catch (System.ObjectDisposedException)
            {

            }
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            if (args.PropertyName == PickerPlaceholder.PlaceholderProperty.PropertyName && ControlEditText != null)
                ControlEditText.Hint = PickerPlaceholder.GetPlaceholder(Element);
        }
    }
}
