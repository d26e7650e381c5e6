// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init gives
// Xamarin.Forms the platform services it needs to create views, run timers, animations and taps,
// and LoadApplication makes the app current. Nothing is rendered.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }
    }

    /// <summary>
    /// Calls are made on the caller's thread. Pending counts the timers not yet done, so a host
    /// can wait for the app to settle.
    /// </summary>
    public class AndroidPlatformServices : IPlatformServices
    {
        static int pending;
        public static int Pending => pending;

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return Convert.ToHexString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input)));
        }

        /// <summary>
        /// Android's named sizes in sp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// The browser receives the address: it is printed.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("OPEN " + uri.AbsoluteUri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Interlocked.Increment(ref pending);
            Task.Delay(interval).ContinueWith(t =>
            {
                bool again = callback();
                if (again)
                    StartTimer(interval, callback);
                Interlocked.Decrement(ref pending);
            });
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Nothing is measured on screen: views ask for their requested size.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(Math.Max(view.WidthRequest, 0), Math.Max(view.HeightRequest, 0)));
        }
    }

    class AndroidTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(t => SendSignals(), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>
    /// The screen of the stand-in's display metrics.
    /// </summary>
    class AndroidDeviceInfo : DeviceInfo
    {
        readonly global::Android.Util.DisplayMetrics metrics = new global::Android.Util.DisplayMetrics();

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);
        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / ScalingFactor, metrics.HeightPixels / ScalingFactor);
        public override double ScalingFactor => metrics.Density;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
        }
    }
}
