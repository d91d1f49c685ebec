/*
 * Lets an entry hide or show its native border on demand. On attach it keeps the control's
 * original background and left padding, then applies the attached HasBorder value. Every later
 * change of that property applies it again, and detach restores the original background and
 * padding. Without a border, the background becomes a transparent zero-width stroke shape and
 * horizontal padding drops to zero.
 */
using System.ComponentModel;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using Fenrelor.App.Effects;

[assembly: Xamarin.Forms.ExportEffect(typeof(Fenrelor.App.Droid.Effects.EntryBorderEffect), nameof(Fenrelor.App.Droid.Effects.EntryBorderEffect))]

namespace Fenrelor.App.Droid.Effects
{
    public class EntryBorderEffect : PlatformEffect
    {
        private Drawable _originalDrawable;
        private ShapeDrawable _blankDrawable;
        /// <summary>
        /// Read before SetBorder runs, because SetBorder may already have set the padding to zero.
        /// The left value is used for both sides, so a different right padding is replaced.
        /// </summary>
        private int _initialSidePadding;


        protected override void OnAttached()
        {
            //Save the original border so it can be replaced later
            _originalDrawable = Control.Background;

            //Set up blank border
            _blankDrawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
            _blankDrawable.Paint.Color = Color.Transparent;
            _blankDrawable.Paint.StrokeWidth = 0;
            _blankDrawable.Paint.SetStyle(Paint.Style.Stroke);

            //Set up initial padding
            _initialSidePadding = Control.PaddingLeft;

            //Apply the border according to the element's HasBorder setting
            SetBorder();
        }

        protected override void OnDetached()
        {
            // If the control was disposed before detach, restoring throws ObjectDisposedException,
            // which is ignored; the drawable references are dropped either way.
            try
            {
                Control.Background = _originalDrawable;
                Control.SetPadding(_initialSidePadding, Control.PaddingTop, _initialSidePadding, Control.PaddingBottom);
            }
            catch (System.ObjectDisposedException)
            {

            }
            finally
            {
                _blankDrawable = null;
                _originalDrawable = null;
            }
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);
            if (args.PropertyName == EntryBorder.HasBorderProperty.PropertyName)
            {
                //property has changed, so update
                SetBorder();
            }                
        }

        private void SetBorder()
        {
            var hasBorder = EntryBorder.GetHasBorder(Element);
            Control.Background = hasBorder ? _originalDrawable : _blankDrawable;
            // Example: a left padding of 12 gives 0 on both sides without a border and 12 on both
            // sides with one; top and bottom are kept.
            Control.SetPadding(hasBorder ? _initialSidePadding : 0, Control.PaddingTop, hasBorder ? _initialSidePadding : 0, Control.PaddingBottom);
        }

    }
}
