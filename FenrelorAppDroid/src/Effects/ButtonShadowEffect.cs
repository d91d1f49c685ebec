/*
 * Draws a shadow under a native Android button using the settings of the first shared ShadowEffect
 * attached to the same element. The assembly attribute sets the resolution group name under which
 * the effects exported here are found. Offsets are scaled by screen density, while the radius is
 * passed as given, and detaching leaves the shadow in place.
 */
using System.Linq;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Fenrelor.App.Controls;

[assembly: Xamarin.Forms.ResolutionGroupName("Fenrelor")]
[assembly: Xamarin.Forms.ExportEffect(typeof(Fenrelor.App.Droid.Effects.ButtonShadowEffect), nameof(Fenrelor.App.Droid.Effects.ButtonShadowEffect))]

namespace Fenrelor.App.Droid.Effects
{
    public class ButtonShadowEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // Any exception, such as a control that is not a native Button, is swallowed and the
            // button stays unchanged.
            try
            {
                Android.Widget.Button button = this.Control as Android.Widget.Button;

                // When the element has no ShadowEffect, no shadow is drawn.
                var shadowEffect = (Fenrelor.App.Controls.ShadowEffect)Element.Effects.FirstOrDefault(e => e is Fenrelor.App.Controls.ShadowEffect);
                if (shadowEffect != null)
                {
                    var density = Control.Resources.DisplayMetrics.Density;
                    var radius = shadowEffect.Radius;
                    var distanceX = shadowEffect.DistanceX;
                    var distanceY = shadowEffect.DistanceY;
                    var color = shadowEffect.Color.ToAndroid();
                    // As in LabelShadowEffect, DistanceX 2 at density 3 gives 6 px.
                    button.SetShadowLayer(radius, distanceX * density, distanceY * density, color);
                }
            }
            catch
            {

            }
        }

        protected override void OnDetached()
        {
        }
    }
}
