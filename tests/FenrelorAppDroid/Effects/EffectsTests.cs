/*
 * Renders real Forms controls through the Android platform renderer and checks what each custom
 * effect does to the native view. Forms is initialised once, in the static constructor, on one
 * activity that every test shares. Each test renders an element, reads or alters the native
 * control, then adds, updates or clears effects on the Forms side and asserts the native state
 * that follows, so attach, property change and detach are all exercised.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Fenrelor.App.Controls;
using Fenrelor.App.Droid;
using Fenrelor.App.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Button = Xamarin.Forms.Button;
using Color = Xamarin.Forms.Color;
using LabelShadowEffect = Fenrelor.App.Effects.LabelShadowEffect;

namespace Enterprise.Tests.Droid
{
    /// <summary>
    /// The platform effects on real Forms elements, rendered by the Android stand-in's platform.
    /// </summary>
    [Collection("Droid")]
    public class EffectsTests
    {
        private static readonly MainActivity _activity = new MainActivity();

        static EffectsTests()
        {
            Forms.Init(_activity, null);
        }

        /// <summary>
        /// Creates the element's renderer and takes the first child of its view group as the native
        /// control; the cast throws if the view is not a group or that child is not a T.
        /// </summary>
        private static T Render<T>(VisualElement element) where T : Android.Views.View
            => (T)((ViewGroup)Platform.CreateRendererWithContext(element, _activity).View).GetChildAt(0);

        [Fact]
        public void ButtonShadowEffect_ScalesTheOffsetsByDensity()
        {
            var button = new Button { Effects = { new ShadowEffect { Radius = 4, DistanceX = 2, DistanceY = 3, Color = Color.Red } } };

            var native = Render<Android.Widget.Button>(button);

            // The offsets 2 and 3 are expected back as 6 and 9, so this render runs at a density
            // of 3, while the radius 4 stays unscaled.
            Assert.Equal((4f, 6f, 9f, Color.Red.ToAndroid().ToArgb()), (native.ShadowRadius, native.ShadowDx, native.ShadowDy, native.ShadowColor));
        }

        [Fact]
        public void LabelShadowEffect_ScalesTheOffsetsByDensity()
        {
            var label = new Label { Effects = { new LabelShadowEffect { Radius = 4, DistanceX = 2, DistanceY = 3, Color = Color.Blue } } };

            var native = Render<TextView>(label);

            var density = native.Resources.DisplayMetrics.Density;
            Assert.Equal((4f, 2 * density, 3 * density, Color.Blue.ToAndroid().ToArgb()), (native.ShadowRadius, native.ShadowDx, native.ShadowDy, native.ShadowColor));
        }

        [Fact]
        public void EntryBorderEffect_BlanksTheBorderAndRestoresItOnHasBorderOrDetach()
        {
            var entry = new Entry();
            var native = Render<EditText>(entry);
            // Kept so later steps can prove the effect hands back the very same drawable and the
            // original horizontal padding.
            var (background, padding, top) = (native.Background, native.PaddingLeft, native.PaddingTop);
            // Set before the effect is attached, so the attach step already sees no border and
            // blanks it at once.
            entry.SetValue(EntryBorder.HasBorderProperty, false);
            entry.Effects.Add(Effect.Resolve("Fenrelor.EntryBorderEffect"));

            Assert.IsType<ShapeDrawable>(native.Background);
            Assert.NotSame(background, native.Background);
            Assert.Equal((0, 0, top), (native.PaddingLeft, native.PaddingRight, native.PaddingTop));

            entry.SetValue(EntryBorder.HasBorderProperty, true);
            Assert.Same(background, native.Background);
            // Both sides are compared with the original left padding, so this relies on the
            // default padding being symmetric.
            Assert.Equal((padding, padding), (native.PaddingLeft, native.PaddingRight));

            // The border is turned off again before clearing, so only the detach itself can
            // restore background and padding.
            entry.SetValue(EntryBorder.HasBorderProperty, false);
            entry.Effects.Clear();
            Assert.Same(background, native.Background);
            Assert.Equal((padding, padding), (native.PaddingLeft, native.PaddingRight));
        }

        [Fact]
        public void OverrideDisabledEntryColorEffect_ReappliesTheColorsWhenIsEnabledChanges()
        {
            var entry = new Entry { TextColor = Color.Red, PlaceholderColor = Color.Green, Effects = { Effect.Resolve("Fenrelor.OverrideDisabledEntryColorEffect") } };
            var native = Render<EditText>(entry);
            // Overwrites both native colors directly, so only a reapply on the IsEnabled change
            // can bring back red and green.
            native.SetTextColor(Android.Graphics.Color.White);
            native.SetHintTextColor(Android.Graphics.Color.White);

            entry.IsEnabled = false;

            Assert.Equal((Color.Red.ToAndroid().ToArgb(), Color.Green.ToAndroid().ToArgb()), (native.CurrentTextColor, native.CurrentHintTextColor));
        }

        [Fact]
        public void PickerPlaceholderEffect_ShowsTheAttachedPlaceholderAndRestoresTheHintOnDetach()
        {
            // The title is the hint shown without the effect, and it must come back once the
            // effect is cleared.
            var picker = new Picker { Title = "Choose" };
            picker.SetValue(PickerPlaceholder.PlaceholderProperty, "Pick a site");
            var native = Render<EditText>(picker);

            picker.Effects.Add(Effect.Resolve("Fenrelor.PickerPlaceholderEffect"));
            Assert.Equal("Pick a site", native.Hint);

            // The hint must follow a later change of the attached property, not just the value
            // read at attach.
            picker.SetValue(PickerPlaceholder.PlaceholderProperty, "Pick an asset");
            Assert.Equal("Pick an asset", native.Hint);

            picker.Effects.Clear();
            Assert.Equal("Choose", native.Hint);
        }

        [Fact]
        public void UnderlineEffect_SetsTheFlagOnAttachAndTextChangeAndClearsItOnDetach()
        {
            var label = new Label { Text = "Details", Effects = { Effect.Resolve("Fenrelor.UnderlineEffect") } };
            var native = Render<TextView>(label);
            Assert.Equal(Android.Graphics.PaintFlags.AntiAlias | Android.Graphics.PaintFlags.UnderlineText, native.PaintFlags);

            // Clears the underline flag on the native view; only the effect reacting to the text
            // change can set it again.
            native.PaintFlags = Android.Graphics.PaintFlags.AntiAlias;
            label.Text = "More details";
            Assert.Equal(Android.Graphics.PaintFlags.AntiAlias | Android.Graphics.PaintFlags.UnderlineText, native.PaintFlags);

            label.Effects.Clear();
            Assert.Equal(Android.Graphics.PaintFlags.AntiAlias, native.PaintFlags);
        }
    }
}
