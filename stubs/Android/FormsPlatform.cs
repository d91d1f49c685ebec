// Stands in for Xamarin.Forms.Platform.Android: Forms.Init and Forms.Context, FormsApplicationActivity,
// the Platform with its renderers, PlatformEffect and the ToAndroid, FromPixels and RemoveFromParent
// extensions, with only the members the Android head calls. Forms itself is the real Xamarin.Forms core:
// Init sets Device.PlatformServices and registers the assemblies' Dependency, ExportEffect and
// ResolutionGroupName attributes through Xamarin.Forms.Internals.Registrar. Each element's renderer gives
// it a stand-in native control (TextView for Label, EditText for Entry, Editor and the pickers, Button
// for Button) and is the element's IEffectControlProvider, so Forms attaches, detaches and forwards
// property changes to its effects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    /// <summary>
    /// Sets Forms up on the device.
    /// </summary>
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Points Forms at this activity: its platform services, then, once per process, the system
        /// resources and the attributes of the app's assemblies. The app ships the activity's assembly
        /// and those it references, so they are loaded first.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(activity);
            Device.SetIdiom(TargetIdiom.Phone);
            if (!IsInitialized)
            {
                foreach (var reference in activity.GetType().Assembly.GetReferencedAssemblies())
                {
                    Assembly.Load(reference);
                }

                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                Registrar.RegisterAll(Array.Empty<Type>());
                IsInitialized = true;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        global::Android.Views.View View { get; }

        ViewGroup ViewGroup { get; }

        void UpdateLayout();
    }

    /// <summary>
    /// An effect on the native views of an element: its renderer is the container, its native control
    /// the control.
    /// </summary>
    public abstract class PlatformEffect : PlatformEffect<ViewGroup, global::Android.Views.View>
    {
    }

    /// <summary>
    /// Finds and makes the renderers of Forms elements.
    /// </summary>
    public static class Platform
    {
        private static readonly BindableProperty _rendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(_rendererProperty);

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(_rendererProperty, value);

        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context) => new VisualElementRenderer(context, element);

        public static IVisualElementRenderer CreateRenderer(VisualElement element) => CreateRendererWithContext(element, Forms.Context);
    }

    /// <summary>
    /// The native side of one element: a view group holding the element's native control, or the
    /// renderers of its children. Forms attaches the element's effects when the renderer becomes the
    /// element's effect control provider.
    /// </summary>
    internal sealed class VisualElementRenderer : ViewGroup, IVisualElementRenderer, IEffectControlProvider
    {
        private readonly List<VisualElementRenderer> _children = new List<VisualElementRenderer>();

        public VisualElementRenderer(Context context, VisualElement element) : base(context)
        {
            Element = element;
            Control = element switch
            {
                Label _ => new TextView(context),
                Xamarin.Forms.Button _ => new global::Android.Widget.Button(context),
                Entry _ or Editor _ or Picker _ or DatePicker _ or TimePicker _ => new EditText(context),
                _ => null
            };
            if (Control != null)
            {
                AddView(Control);
                UpdateControl(null);
            }

            foreach (var child in ((IElementController)element).LogicalChildren.OfType<VisualElement>())
            {
                AddChild(child);
            }

            element.ChildAdded += OnChildAdded;
            element.ChildRemoved += OnChildRemoved;
            element.PropertyChanged += OnElementPropertyChanged;
            element.IsPlatformEnabled = true;
            element.EffectControlProvider = this;
        }

        public VisualElement Element { get; }

        public global::Android.Views.View Control { get; }

        public global::Android.Views.View View => this;

        public ViewGroup ViewGroup => this;

        /// <summary>
        /// Places the native view where Forms laid the element out, in pixels, and its children in it.
        /// </summary>
        public void UpdateLayout()
        {
            var density = Context.Resources.DisplayMetrics.Density;
            var bounds = Element.Bounds;
            Layout((int)(bounds.X * density), (int)(bounds.Y * density), (int)(bounds.Right * density), (int)(bounds.Bottom * density));
            foreach (var child in _children)
            {
                child.UpdateLayout();
            }
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(Control ?? this);
            }
        }

        /// <summary>
        /// Lets go of the element: its effects are detached and its children's renderers released.
        /// </summary>
        internal void Release()
        {
            Element.ChildAdded -= OnChildAdded;
            Element.ChildRemoved -= OnChildRemoved;
            Element.PropertyChanged -= OnElementPropertyChanged;
            Element.EffectControlProvider = null;
            foreach (var child in _children)
            {
                child.Release();
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (Control == null)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            Control.Measure(widthMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(Control.MeasuredWidth, Control.MeasuredHeight);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) => Control?.Layout(0, 0, r - l, b - t);

        private void AddChild(VisualElement child)
        {
            var renderer = new VisualElementRenderer(Context, child);
            Platform.SetRenderer(child, renderer);
            _children.Add(renderer);
            AddView(renderer);
        }

        private void OnChildAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement child)
            {
                AddChild(child);
            }
        }

        private void OnChildRemoved(object sender, ElementEventArgs e)
        {
            var renderer = _children.FirstOrDefault(c => c.Element == e.Element);
            if (renderer != null)
            {
                _children.Remove(renderer);
                RemoveView(renderer);
                renderer.Release();
                Platform.SetRenderer(renderer.Element, null);
            }
        }

        private void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => UpdateControl(e.PropertyName);

        /// <summary>
        /// Copies the element's state to its native control: all of it when <paramref name="propertyName"/>
        /// is null, else what that property shows. Default colours leave the control's own.
        /// </summary>
        private void UpdateControl(string propertyName)
        {
            if (!(Control is TextView textView))
            {
                return;
            }

            bool Changed(params BindableProperty[] properties) => propertyName == null || properties.Any(p => p.PropertyName == propertyName);

            if (Changed(VisualElement.IsEnabledProperty))
            {
                textView.Enabled = Element.IsEnabled;
            }

            if (Changed(Label.TextProperty, Picker.SelectedIndexProperty, DatePicker.DateProperty, TimePicker.TimeProperty, DatePicker.FormatProperty))
            {
                textView.Text = Element switch
                {
                    Label label => label.Text,
                    Xamarin.Forms.Button button => button.Text,
                    InputView input => input.Text,
                    Picker picker => picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : null,
                    DatePicker datePicker => datePicker.Date.ToString(datePicker.Format),
                    TimePicker timePicker => DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format),
                    _ => null
                } ?? string.Empty;
            }

            if (Element is Label sizedLabel && Changed(Label.FontSizeProperty))
            {
                textView.Paint.TextSize = (float)sizedLabel.FontSize * Context.Resources.DisplayMetrics.ScaledDensity;
            }

            if (Changed(Entry.PlaceholderProperty, Picker.TitleProperty))
            {
                textView.Hint = Element switch
                {
                    Entry entry => entry.Placeholder,
                    Editor editor => editor.Placeholder,
                    Picker picker => picker.Title,
                    _ => textView.Hint
                };
            }

            var textColor = Element switch
            {
                Label label => label.TextColor,
                Xamarin.Forms.Button button => button.TextColor,
                InputView input => input.TextColor,
                Picker picker => picker.TextColor,
                DatePicker datePicker => datePicker.TextColor,
                TimePicker timePicker => timePicker.TextColor,
                _ => Color.Default
            };
            if (Changed(Label.TextColorProperty) && !textColor.IsDefault)
            {
                textView.SetTextColor(textColor.ToAndroid());
            }

            var hintColor = Element switch
            {
                Entry entry => entry.PlaceholderColor,
                Editor editor => editor.PlaceholderColor,
                Picker picker => picker.TitleColor,
                _ => Color.Default
            };
            if (Changed(Entry.PlaceholderColorProperty, Picker.TitleColorProperty) && !hintColor.IsDefault)
            {
                textView.SetHintTextColor(hintColor.ToAndroid());
            }
        }
    }

    /// <summary>
    /// An activity that shows a Forms application: its main page fills the window, its page on screen
    /// fills the options menu with its toolbar items, and the back key goes back in Forms first, from
    /// the top modal page.
    /// </summary>
    public class FormsApplicationActivity : Activity
    {
        private readonly List<ToolbarItem> _menuToolbarItems = new List<ToolbarItem>();
        private Application _application;
        private bool _isStarted;

        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (!Forms.IsInitialized)
            {
                Forms.Init(this, savedInstanceState);
            }
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (_isStarted)
            {
                _application?.SendResume();
            }
            else
            {
                _application?.SendStart();
                _isStarted = true;
            }
        }

        protected internal override void OnStop()
        {
            base.OnStop();
            _application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            if ((_application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? _application?.MainPage)?.SendBackButtonPressed() == true)
            {
                return;
            }

            base.OnBackPressed();
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            menu.Clear();
            _menuToolbarItems.Clear();
            _menuToolbarItems.AddRange(PageOnScreen()?.ToolbarItems ?? Enumerable.Empty<ToolbarItem>());
            for (var i = 0; i < _menuToolbarItems.Count; i++)
            {
                menu.Add(0, i + 1, i, _menuToolbarItems[i].Text);
            }

            return base.OnPrepareOptionsMenu(menu);
        }

        /// <summary>
        /// Activates the toolbar item behind a menu item; Home goes up, popping the detail's top page;
        /// other items are left to the activity.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId >= 1 && item.ItemId <= _menuToolbarItems.Count)
            {
                ((IMenuItemController)_menuToolbarItems[item.ItemId - 1]).Activate();
                return true;
            }

            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                ((_application?.MainPage as FlyoutPage)?.Detail as NavigationPage)?.PopAsync();
            }

            return base.OnOptionsItemSelected(item);
        }

        protected void LoadApplication(Application application)
        {
            _application = application;
            Application.Current = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    ShowMainPage();
                }
            };
            ShowMainPage();
        }

        /// <summary>
        /// Renders the main page into the window and lays it out at the screen's size.
        /// </summary>
        private void ShowMainPage()
        {
            var page = _application.MainPage;
            if (page == null)
            {
                return;
            }

            if (!(Platform.GetRenderer(page) is IVisualElementRenderer renderer))
            {
                renderer = Platform.CreateRendererWithContext(page, this);
                Platform.SetRenderer(page, renderer);
            }

            SetContentView(renderer.View);
            var metrics = Resources.DisplayMetrics;
            page.Layout(new Rectangle(0, 0, metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density));
            renderer.UpdateLayout();
        }

        /// <summary>
        /// The page the user sees: through flyouts, navigation and tabs to the innermost current page.
        /// </summary>
        private Page PageOnScreen()
        {
            var page = _application?.MainPage;
            while (true)
            {
                var inner = page switch
                {
                    FlyoutPage flyoutPage => flyoutPage.Detail,
                    NavigationPage navigationPage => navigationPage.CurrentPage,
                    TabbedPage tabbedPage => tabbedPage.CurrentPage,
                    _ => null
                };
                if (inner == null)
                {
                    return page;
                }

                page = inner;
            }
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            static byte Channel(double value) => (byte)Math.Round(Math.Clamp(value, 0, 1) * 255);

            return new global::Android.Graphics.Color(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));
        }
    }

    public static class ContextExtensions
    {
        /// <summary>
        /// Pixels in Forms units, e.g. 300 px at density 3 gives 100.
        /// </summary>
        public static double FromPixels(this Context self, double pixels) => pixels / self.Resources.DisplayMetrics.Density;
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this global::Android.Views.View view) => (view.Parent as ViewGroup)?.RemoveView(view);
    }

    /// <summary>
    /// The system resources Forms asks the platform for; the device adds none to the app's own.
    /// </summary>
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// What Forms needs from the device: the main thread, timers, named sizes, native sizes, files and URIs.
    /// </summary>
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        /// <summary>
        /// Timers, animations, downloads, files and opening URIs: nothing in the app asks Forms for them.
        /// </summary>
        private const string NotUsed = "The app does not use this platform service.";

        private readonly Context _context;

        public AndroidPlatformServices(Context context)
        {
            _context = context;
        }

        public bool IsInvokeRequired => !MainLooper.IsCurrentThread;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainLooper.Post(action);

        public Ticker CreateTicker() => throw new NotSupportedException(NotUsed);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>
        /// Android's sizes for the named font sizes, in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Header => 96,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            NamedSize.Caption => 12,
            _ => 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException(NotUsed);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException(NotUsed);

        public void OpenUriAction(Uri uri) => throw new NotSupportedException(NotUsed);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException(NotUsed);

        public void QuitApplication() => (_context as Activity)?.Finish();

        /// <summary>
        /// Measures the element's native view within the constraints, in Forms units.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var renderer = Platform.GetRenderer(view);
            if (renderer == null)
            {
                renderer = Platform.CreateRendererWithContext(view, _context);
                Platform.SetRenderer(view, renderer);
            }

            var density = _context.Resources.DisplayMetrics.Density;
            int Spec(double constraint) => constraint * density >= 1 << 30
                ? MeasureSpecs.Make(0, MeasureSpecs.Unspecified)
                : MeasureSpecs.Make((int)(constraint * density), MeasureSpecs.AtMost);

            renderer.View.Measure(Spec(widthConstraint), Spec(heightConstraint));
            return new SizeRequest(new Size(renderer.View.MeasuredWidth / density, renderer.View.MeasuredHeight / density));
        }
    }
}
