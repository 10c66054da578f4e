// Stand-in for Xamarin.Forms' Android platform on the phone stand-in: Forms.Init sets up Device,
// DependencyService and the renderers, and FormsAppCompatActivity hands the app to the phone.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

[assembly: Xamarin.Forms.Dependency(typeof(Xamarin.Forms.Platform.Android.PropertiesDeserializer))]
[assembly: Xamarin.Forms.Dependency(typeof(Xamarin.Forms.Platform.Android.SystemResourcesProvider))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        /// <summary>
        /// Ignores both arguments and always sets the Phone idiom; Xamarin.Forms picks Phone or
        /// Tablet from the screen width.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new Platform.Android.AndroidDeviceInfo();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        internal Application Application { get; private set; }

        /// <summary>
        /// Only stores the application; Xamarin.Forms' LoadApplication also sets the app up and
        /// shows its MainPage.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application = application;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
        string Text { get; }
    }

    public abstract class VisualElementRenderer<TElement> : IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context)
        {
            Context = context;
        }

        protected Context Context { get; }
        protected bool AutoPackage { get; set; } = true;
        public TElement Element { get; private set; }
        public virtual string Text => null;

        /// <summary>
        /// Never unsubscribes from the old element, unlike Xamarin.Forms. A renderer given a second
        /// element keeps reacting to the first one's changes.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TElement)element;
            Element.PropertyChanged += (s, e) => OnElementPropertyChanged(s, e);
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        public override string Text => Control?.Text;

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null) { SetNativeControl(new TextView(Context)); }
            Control.Text = e.NewElement.Text;
            Control.TextSize = (float)e.NewElement.FontSize;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName) { Control.Text = Element.Text; }
            if (e.PropertyName == Label.FontSizeProperty.PropertyName) { Control.TextSize = (float)Element.FontSize; }
        }
    }

    /// <summary>
    /// Application.Properties, kept in a file in the app's folder so that they survive a restart.
    /// </summary>
    public class PropertiesDeserializer : IDeserializer
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PropertyStore.forms");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            // Stored as Newtonsoft JSON, unlike Xamarin.Forms' DataContractSerializer, so an int
            // property reads back as a long.
            IDictionary<string, object> properties = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : null;
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Always empty, whereas Xamarin.Forms fills in the device styles such as TitleStyle.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient _client = new HttpClient();

        public bool IsInvokeRequired => !Phone.IsUiThread;
        /// <summary>
        /// Always Light, whereas Xamarin.Forms reads the phone's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _client.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        /// <summary>
        /// Prints the link instead of starting an activity to open it, as Xamarin.Forms does.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[open] {uri}");
        public void QuitApplication() => Phone.Quit();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Caption: return 12;
                default: return 16;
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Post(() =>
            {
                if (!callback()) { timer.Dispose(); }
            }), null, interval, interval);
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var width = double.IsInfinity(widthConstraint) ? 100 : widthConstraint;
            // A fixed guess rather than a measured native view: width 100 when unconstrained, and
            // height at most 40.
            var height = double.IsInfinity(heightConstraint) ? 40 : Math.Min(40, heightConstraint);
            return new SizeRequest(new Size(width, height));
        }

        /// <summary>
        /// The app's own storage, in its folder.
        /// </summary>
        class AppStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        class PhoneTicker : Ticker
        {
            /// <summary>
            /// Empty, so this ticker never ticks and Ticker-driven animations do not advance,
            /// unlike Xamarin.Forms' Android ticker.
            /// </summary>
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}
