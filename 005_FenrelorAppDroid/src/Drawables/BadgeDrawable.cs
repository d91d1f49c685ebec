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

        /// <summary>
        /// Shows the badge on the item's icon, in place of any badge it already has, or takes the badge
        /// off again when <paramref name="showBadge"/> is false. An item without an icon gets a blank one
        /// under the badge.
        /// </summary>
        public static void SetBadgeText(Context context, IMenuItem item, bool showBadge, string text, Color backgroundColor, Color textColor)
        {
            var icon = item.Icon is LayerDrawable layers && layers.NumberOfLayers == 2 && layers.GetDrawable(1) is BadgeDrawable
                ? layers.GetDrawable(0)
                : item.Icon;

            item.SetIcon(showBadge
                ? new LayerDrawable(new Drawable[] { icon ?? new ColorDrawable(Color.Transparent), new BadgeDrawable(text, backgroundColor, textColor) })
                : icon);
        }
    }
}
