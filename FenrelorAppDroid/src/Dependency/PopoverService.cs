/*
 * Shows a Xamarin.Forms view as an Android popup anchored below another Forms view, and closes it
 * on request. Show makes sure both views have Android renderers and fixes the content's size from
 * its measured request. It then wraps the content's native view in a PopupContainer and opens a
 * PopupWindow at a density-scaled offset. The most recently opened window is kept in popup so that
 * Dismiss can close it.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Fenrelor.App.Interfaces;
using View = Xamarin.Forms.View;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.PopoverService))]

namespace Fenrelor.App.Droid.Dependency
{
    public class PopoverService : IPopoverService
    {
        PopupWindow popup;
        /// <summary>
        /// Resolved on every access, so renderers and popups are created against whichever activity
        /// is current at the time of the call.
        /// </summary>
        Context _context => CrossCurrentActivity.Current.Activity;
        public void Dismiss()
        {
            // Only the last popup opened by Show is held; if Show was never called this does
            // nothing.
            popup?.Dismiss();
        }
        public void Show(View anchor, View view, EventHandler onClosed = null, Point? androidOffset = null)
        {
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(anchor);

            // An anchor that has no renderer yet gets one created and attached here, so its native
            // view can serve as the drop-down anchor.
            if (renderer == null)
            {
                renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(anchor, _context);
                Xamarin.Forms.Platform.Android.Platform.SetRenderer(anchor, renderer);
            }
                

            IVisualElementRenderer vRenderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(view);
            if (vRenderer == null)
            {
                vRenderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(view, _context);
                Xamarin.Forms.Platform.Android.Platform.SetRenderer(view, vRenderer);
            }

            // Measured with no limits, so the request reflects the content's natural size.
            var viewRequest = view.Measure(double.MaxValue, double.MaxValue, MeasureFlags.None);

            // -1 means the request is unset; a size the caller set is kept, otherwise the measured
            // size is stored here for PopupContainer.OnMeasure to read.
            if (view.WidthRequest == -1)
                view.WidthRequest = viewRequest.Request.Width;

            if (view.HeightRequest == -1)
                view.HeightRequest = viewRequest.Request.Height;

            var density = _context.Resources.DisplayMetrics.Density;

            var container = new PopupContainer(_context, vRenderer, view);
            popup = new PopupWindow(container, Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent, true);
            popup.DismissEvent += (sender, args) => { onClosed?.Invoke(this, EventArgs.Empty); };
            popup.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.White));
            // 5 dp of elevation converted to pixels.
            popup.Elevation = 5 * density;

            // Offsets are given in Forms units; for example, X = 10 at density 2.0 becomes 20 px,
            // truncated to an int.
            var offsetX = androidOffset == null ? 0 : (int)(androidOffset.Value.X * density);
            var offsetY = androidOffset == null ? 0 : (int)(androidOffset.Value.Y * density);
            popup.ShowAsDropDown(renderer.View, offsetX, offsetY);
        }

        class PopupContainer : ViewGroup
        {
            private readonly View _formsView;
            private readonly IVisualElementRenderer _renderer;

            public PopupContainer(Android.Content.Context context, IVisualElementRenderer renderer, View formsView) : base(context)
            {
                _formsView = formsView;
                _renderer = renderer;

                // An Android view can have only one parent, so the renderer's view is detached
                // from any earlier container before it is added here.
                if (_renderer.ViewGroup.Parent != null)
                    _renderer.ViewGroup.RemoveFromParent();

               
                AddView(_renderer.ViewGroup);
            }

            protected override void OnLayout(bool changed, int l, int t, int r, int b)
            {
                // Layout bounds arrive in pixels and are converted to Forms units before the Forms
                // view is laid out.
                var width = Context.FromPixels(r - l);
                var height = Context.FromPixels(b - t);

                Xamarin.Forms.Layout.LayoutChildIntoBoundingRegion(_formsView, new Rectangle(0, 0, width, height));

                // The Forms element is laid out first, and then the renderer is updated so the
                // native views follow the new bounds.
                _renderer.UpdateLayout();

                (_formsView as Layout)?.ForceLayout();
            }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            {
                // The measure specs are ignored and the size comes only from the requests; for
                // example, a 150 x 100 request at density 3 gives 450 x 300 px.
                var height = (int)(_formsView.HeightRequest * Context.Resources.DisplayMetrics.Density);
                var width = (int)(_formsView.WidthRequest * Context.Resources.DisplayMetrics.Density);
                SetMeasuredDimension(width, height);
            }
        }
    }
}
