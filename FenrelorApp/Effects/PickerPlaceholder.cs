using Xamarin.Forms;

namespace Fenrelor.App.Effects
{
    /// <summary>
    /// Attached Placeholder, which the platform's PickerPlaceholderEffect shows as the picker's hint.
    /// </summary>
    public static class PickerPlaceholder
    {
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.CreateAttached("Placeholder", typeof(string), typeof(PickerPlaceholder), null);

        public static string GetPlaceholder(BindableObject view) => (string)view.GetValue(PlaceholderProperty);
    }
}
