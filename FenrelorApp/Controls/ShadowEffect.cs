using Xamarin.Forms;

namespace Fenrelor.App.Controls
{
    /// <summary>
    /// Gives a button a shadow through the platform's ButtonShadowEffect.
    /// </summary>
    public class ShadowEffect : RoutingEffect
    {
        public ShadowEffect() : base("Fenrelor.ButtonShadowEffect")
        {
        }

        public float Radius { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }

        public Color Color { get; set; }
    }
}
