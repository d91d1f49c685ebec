/*
 * Applies a text shadow to a native TextView from the first LabelShadowEffect routing effect
 * attached to the same element. Horizontal and vertical offsets are multiplied by screen density,
 * while the radius is used as given. No shadow is set when the element carries no such effect, and
 * detaching leaves any shadow in place.
 */
using System.Linq;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Fenrelor.App.Effects;

[assembly: Xamarin.Forms.ExportEffect(typeof(Fenrelor.App.Droid.Effects.LabelShadowEffect), nameof(Fenrelor.App.Droid.Effects.LabelShadowEffect))]

namespace Fenrelor.App.Droid.Effects
{
    public class LabelShadowEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // Any failure, such as a control that is not a TextView, is written to the console and
            // the label keeps its current look.
            try
            {
                TextView textView = this.Control as TextView;

                var shadowEffect = (Fenrelor.App.Effects.LabelShadowEffect)Element.Effects.FirstOrDefault(e => e is Fenrelor.App.Effects.LabelShadowEffect);
                if (shadowEffect != null)
                {
                    var density = Control.Resources.DisplayMetrics.Density;
                    var radius = shadowEffect.Radius;
                    var distanceX = shadowEffect.DistanceX;
                    var distanceY = shadowEffect.DistanceY;
                    var color = shadowEffect.Color.ToAndroid();
                    textView.SetShadowLayer(radius, distanceX * density, distanceY * density, color);
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
