using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Fenrelor.App.Droid.Drawables
{
    /// <summary>
    /// A badge with a short text in its own colours, layered over a menu item's icon.
    /// </summary>
    public class BadgeDrawable : Drawable
    {
        public BadgeDrawable(string text, Color backgroundColor, Color textColor)
        {
            Text = text;
            BackgroundColor = backgroundColor;
            TextColor = textColor;
        }

        public string Text { get; }

        public Color BackgroundColor { get; }

        public Color TextColor { get; }

        public override int Opacity => (int)Format.Translucent;

        /// <summary>
        /// Fills a circle in the background colour at the top right of the bounds, half their smaller
        /// side across, and centres the text on it in the text colour.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            var radius = Math.Min(Bounds.Width(), Bounds.Height()) / 4f;
            float centerX = Bounds.Right - radius, centerY = Bounds.Top + radius;
            canvas.DrawCircle(centerX, centerY, radius, new Paint { Color = BackgroundColor, Flags = PaintFlags.AntiAlias });
            var textPaint = new Paint { Color = TextColor, TextSize = radius, Flags = PaintFlags.AntiAlias };
            var textBounds = new Rect();
            textPaint.GetTextBounds(Text, 0, Text.Length, textBounds);
            canvas.DrawText(Text, centerX - (textBounds.Left + textBounds.Right) / 2f, centerY - (textBounds.Top + textBounds.Bottom) / 2f, textPaint);
        }

        /// <summary>
        /// The badge keeps its own colours: fading or tinting the menu icon leaves it as it is.
        /// </summary>
        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }

        /// <summary>
        /// Shows the badge on the item's icon, in place of any badge it already has, or takes the badge
        /// off again when <paramref name="showBadge"/> is false. An item without an icon shows the badge
        /// alone.
        /// </summary>
        public static void SetBadgeText(Context context, IMenuItem item, bool showBadge, string text, Color backgroundColor, Color textColor)
        {
            var icon = item.Icon is LayerDrawable layers && layers.GetDrawable(layers.NumberOfLayers - 1) is BadgeDrawable
                ? (layers.NumberOfLayers == 2 ? layers.GetDrawable(0) : null)
                : item.Icon;
            var badge = new BadgeDrawable(text, backgroundColor, textColor);

            item.SetIcon(showBadge ? new LayerDrawable(icon == null ? new Drawable[] { badge } : new[] { icon, badge }) : icon);
        }
    }
}
