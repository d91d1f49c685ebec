using Xamarin.Forms;

namespace Fenrelor.App.Effects
{
    /// <summary>
    /// Gives a label's text a shadow through the platform's LabelShadowEffect.
    /// </summary>
    public class LabelShadowEffect : RoutingEffect
    {
        public LabelShadowEffect() : base("Fenrelor.LabelShadowEffect")
        {
        }

        public float Radius { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }

        public Color Color { get; set; }
    }
}
