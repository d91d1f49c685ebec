using Xamarin.Forms;

namespace Fenrelor.App.Effects
{
    /// <summary>
    /// Attached HasBorder, read by the platform's EntryBorderEffect; true (the native border) unless set.
    /// </summary>
    public static class EntryBorder
    {
        public static readonly BindableProperty HasBorderProperty = BindableProperty.CreateAttached("HasBorder", typeof(bool), typeof(EntryBorder), true);

        public static bool GetHasBorder(BindableObject view) => (bool)view.GetValue(HasBorderProperty);
    }
}
