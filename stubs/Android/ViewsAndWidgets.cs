// Stands in for Mono.Android's Android.Views, Android.Views.InputMethods and Android.Widget: views that
// measure and lay out, windows, the options menu, the soft keyboard, text views, buttons, edit texts,
// toasts and popup windows of one device, with only the members the Android head calls. A toast is
// written to the console.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Views;

namespace Android.Views
{
    public interface IViewParent
    {
    }

    /// <summary>
    /// A rectangle on screen that measures itself from the specs it is given and is laid out by its parent.
    /// </summary>
    public class View : Java.Lang.Object
    {
        private IBinder _windowToken;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public IViewParent Parent { get; internal set; }

        /// <summary>
        /// The token of the window the view is in, or null while it is in none.
        /// </summary>
        public IBinder WindowToken => _windowToken ?? (Parent as View)?.WindowToken;

        public Drawable Background { get; set; }

        public bool Enabled { get; set; } = true;

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            OnLayout(changed, l, t, r, b);
        }

        internal void AttachToWindow(IBinder windowToken) => _windowToken = windowToken;

        /// <summary>
        /// Takes the size the specs offer, or nothing when they leave it open.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(MeasureSpecs.Resolve(0, widthMeasureSpec, true), MeasureSpecs.Resolve(0, heightMeasureSpec, true));
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }
    }

    /// <summary>
    /// A view that holds child views. A view has at most one parent.
    /// </summary>
    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public void AddView(View child)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }

            _children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
        }
    }

    /// <summary>
    /// Measure specs as Android packs them: the mode in the top two bits, the size below.
    /// </summary>
    internal static class MeasureSpecs
    {
        public const int Unspecified = 0;
        public const int Exactly = 1 << 30;
        public const int AtMost = 2 << 30;

        public static int Make(int size, int mode) => (size & ~(3 << 30)) | mode;

        public static int Mode(int spec) => spec & (3 << 30);

        public static int Size(int spec) => spec & ~(3 << 30);

        /// <summary>
        /// The size a view wanting <paramref name="desired"/> gets from the spec; an AtMost spec caps
        /// it, or gives all it offers when <paramref name="fillAtMost"/>.
        /// </summary>
        public static int Resolve(int desired, int spec, bool fillAtMost) => Mode(spec) switch
        {
            Exactly => Size(spec),
            AtMost => fillAtMost ? Size(spec) : Math.Min(desired, Size(spec)),
            _ => desired
        };
    }

    /// <summary>
    /// An activity's window. Its decor view carries the window's token.
    /// </summary>
    public class Window : Java.Lang.Object
    {
        private readonly DecorViewGroup _decorView;

        internal Window(Context context)
        {
            _decorView = new DecorViewGroup(context);
            _decorView.AttachToWindow(new Binder());
        }

        public View DecorView => _decorView;

        internal void SetContentView(View view)
        {
            while (_decorView.ChildCount > 0)
            {
                _decorView.RemoveView(_decorView.GetChildAt(0));
            }

            _decorView.AddView(view);
        }

        /// <summary>
        /// The window's root view; its content fills it.
        /// </summary>
        private sealed class DecorViewGroup : ViewGroup
        {
            public DecorViewGroup(Context context) : base(context)
            {
            }

            protected override void OnLayout(bool changed, int l, int t, int r, int b)
            {
                for (var i = 0; i < ChildCount; i++)
                {
                    GetChildAt(i).Layout(0, 0, r - l, b - t);
                }
            }
        }
    }

    public interface IMenu
    {
        int Size();

        IMenuItem GetItem(int index);

        IMenuItem Add(int groupId, int itemId, int order, string title);

        void Clear();
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        Drawable Icon { get; }

        IMenuItem SetIcon(Drawable icon);
    }

    /// <summary>
    /// The options menu an activity builds and prepares.
    /// </summary>
    internal sealed class Menu : IMenu
    {
        private readonly List<IMenuItem> _items = new List<IMenuItem>();

        public int Size() => _items.Count;

        public IMenuItem GetItem(int index) => _items[index];

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId);
            _items.Add(item);
            return item;
        }

        public void Clear() => _items.Clear();

        private sealed class MenuItem : IMenuItem
        {
            public MenuItem(int itemId)
            {
                ItemId = itemId;
            }

            public int ItemId { get; }

            public Drawable Icon { get; private set; }

            public IMenuItem SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    /// <summary>
    /// The soft keyboard, shown for at most one window at a time.
    /// </summary>
    public class InputMethodManager : Java.Lang.Object
    {
        private IBinder _shownWindowToken;
        private ShowFlags _showFlags;

        /// <summary>
        /// Stand-in state: whether the soft keyboard is showing.
        /// </summary>
        public bool IsSoftInputShown => _shownWindowToken != null;

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            _shownWindowToken = view.WindowToken;
            _showFlags = flags;
            return _shownWindowToken != null;
        }

        /// <summary>
        /// Hides the keyboard when it is showing for that window, unless the flags keep a keyboard
        /// that was forced open, or one not opened implicitly.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            if (_shownWindowToken == null || _shownWindowToken != windowToken
                || (flags.HasFlag(HideSoftInputFlags.NotAlways) && _showFlags.HasFlag(ShowFlags.Forced))
                || (flags.HasFlag(HideSoftInputFlags.ImplicitOnly) && !_showFlags.HasFlag(ShowFlags.Implicit)))
            {
                return false;
            }

            _shownWindowToken = null;
            return true;
        }
    }
}

namespace Android.Widget
{
    /// <summary>
    /// A view that shows one line of text, or its hint while the text is empty.
    /// </summary>
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
            Paint = new Paint
            {
                Flags = PaintFlags.AntiAlias,
                TextSize = 14 * context.Resources.DisplayMetrics.ScaledDensity
            };
            CurrentTextColor = unchecked((int)0xDE000000);
            CurrentHintTextColor = unchecked((int)0x61000000);
        }

        public Paint Paint { get; }

        public string Text { get; set; } = string.Empty;

        public string Hint { get; set; }

        public PaintFlags PaintFlags
        {
            get => Paint.Flags;
            set => Paint.Flags = value;
        }

        public int CurrentTextColor { get; private set; }

        public int CurrentHintTextColor { get; private set; }

        public float ShadowRadius { get; private set; }

        public float ShadowDx { get; private set; }

        public float ShadowDy { get; private set; }

        public int ShadowColor { get; private set; }

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public void SetHintTextColor(Color color) => CurrentHintTextColor = color.ToArgb();

        public void SetShadowLayer(float radius, float dx, float dy, Color color)
        {
            ShadowRadius = radius;
            ShadowDx = dx;
            ShadowDy = dy;
            ShadowColor = color.ToArgb();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var shown = string.IsNullOrEmpty(Text) ? Hint ?? string.Empty : Text;
            var bounds = new Rect();
            Paint.GetTextBounds(shown, 0, shown.Length, bounds);
            var width = bounds.Width() + PaddingLeft + PaddingRight;
            var height = (int)Math.Ceiling(Paint.TextSize) + PaddingTop + PaddingBottom;
            SetMeasuredDimension(MeasureSpecs.Resolve(width, widthMeasureSpec, false), MeasureSpecs.Resolve(height, heightMeasureSpec, false));
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// An editable text view. Its background draws the underline and its padding keeps the text off it.
    /// </summary>
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            var underline = new ShapeDrawable(new RectShape());
            underline.Paint.Color = new Color(CurrentHintTextColor);
            underline.Paint.SetStyle(Paint.Style.Stroke);
            Background = underline;
            var density = context.Resources.DisplayMetrics.Density;
            SetPadding((int)(4 * density), (int)(10 * density), (int)(4 * density), (int)(10 * density));
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>
    /// A short message; showing it writes it to the console.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Console.WriteLine($"Toast: {_text}");
    }

    /// <summary>
    /// A floating window holding one content view. Shown as a drop-down, the content is measured and
    /// laid out on screen below the anchor's bottom-left corner, moved by the offsets.
    /// </summary>
    public class PopupWindow : Java.Lang.Object
    {
        private readonly int _width;
        private readonly int _height;

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            _width = width;
            _height = height;
        }

        public event EventHandler DismissEvent;

        public View ContentView { get; }

        public bool IsShowing { get; private set; }

        public float Elevation { get; set; }

        public Drawable Background { get; private set; }

        public void SetBackgroundDrawable(Drawable background) => Background = background;

        public void ShowAsDropDown(View anchor, int xoff, int yoff)
        {
            ContentView.Measure(SpecFor(_width, anchor), SpecFor(_height, anchor));
            int left = anchor.Left + xoff, top = anchor.Bottom + yoff;
            for (var parent = anchor.Parent as View; parent != null; parent = parent.Parent as View)
            {
                left += parent.Left;
                top += parent.Top;
            }

            ContentView.Layout(left, top, left + ContentView.MeasuredWidth, top + ContentView.MeasuredHeight);
            IsShowing = true;
        }

        public void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }

            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        private static int SpecFor(int size, View anchor) => size switch
        {
            ViewGroup.LayoutParams.WrapContent => MeasureSpecs.Make(0, MeasureSpecs.Unspecified),
            ViewGroup.LayoutParams.MatchParent => MeasureSpecs.Make(anchor.Resources.DisplayMetrics.WidthPixels, MeasureSpecs.Exactly),
            _ => MeasureSpecs.Make(size, MeasureSpecs.Exactly)
        };
    }
}
