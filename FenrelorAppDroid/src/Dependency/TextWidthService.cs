/*
 * Measures how wide a Xamarin.Forms label's text renders on Android, using the label's native view
 * so its paint and font size are applied.
 */
using System.Diagnostics.CodeAnalysis;

using Android.Content.Res;
using Android.Graphics;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DisplayMetrics = Android.Util.DisplayMetrics;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Droid.Dependency;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.TextWidthService))]

namespace Fenrelor.App.Droid.Dependency
{
    public class TextWidthService : ITextWidthService
    {
        public double CalculateWidth(Label label)
        {
            // A null label or null text measures as zero width.
            if (label?.Text is null)
            {
                return 0;
            }

            Android.Graphics.Rect rect = new Android.Graphics.Rect();
            // The label's own native TextView measures, in the label's font size.
            TextView view = (TextView)((Android.Views.ViewGroup)GetOrCreateRenderer(label).View).GetChildAt(0);
            view.Paint.GetTextBounds(label.Text, 0, label.Text?.Length ?? 0, rect);

            // Bounds come back in pixels; dividing by the system scaled density converts them,
            // e.g. 300 px at a scaled density of 2.0 gives 150.
            return rect.Width() / Android.Content.Res.Resources.System.DisplayMetrics.ScaledDensity;
        }

        private IVisualElementRenderer GetOrCreateRenderer(VisualElement visualElement)
        {
            // Reuses the renderer already attached to the element; otherwise it creates one and
            // attaches it, so later calls find it instead of building another.
            IVisualElementRenderer renderer = Platform.GetRenderer(visualElement);
            if (renderer is null)
            {
                renderer = Platform.CreateRenderer(visualElement);
                Platform.SetRenderer(visualElement, renderer);
            }

            return renderer;
        }
    }
}
