// Stand-in for Xamarin.Forms.Platform.Android, the phone's platform for Xamarin.Forms. It is a
// plain host with no renderer: Forms.Init gives Xamarin.Forms the services that the platform
// gives it (main-thread calls, timers, a ticker for animations, named and native sizes, URIs,
// a phone screen of 360 x 640 at scale 2), and prints one line for each URI it opens and each
// alert it answers.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    /// <summary>
    /// Starts Xamarin.Forms on the phone.
    /// </summary>
    public static class Forms
    {
        private static readonly object _alerts = new object();

        /// <summary>
        /// The activity given to Init.
        /// </summary>
        public static Android.Content.Context Context { get; private set; }

        private static bool IsInitialized { get; set; }

        /// <summary>
        /// Raised for each line the host prints: pages shown, alerts, URIs opened.
        /// </summary>
        public static event Action<string> LinePrinted;

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle = null)
        {
            Context = activity;
            if (IsInitialized)
                return;

            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(_alerts, Page.AlertSignalName, (page, alert) =>
            {
                Print($"alert: {alert.Title}: {alert.Message} [{alert.Accept ?? alert.Cancel}]");
                alert.SetResult(alert.Accept != null);
            });
            IsInitialized = true;
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            LinePrinted?.Invoke(line);
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// A phone screen of 360 x 640 at scale 2; width and height swap when the display turns.
        /// </summary>
        private class PhoneDeviceInfo : DeviceInfo
        {
            private static bool Landscape => ((Android.Views.IWindowManager)Android.App.Application.Context
                .GetSystemService(Android.Content.Context.WindowService)).DefaultDisplay.Rotation
                is Android.Views.SurfaceOrientation.Rotation90 or Android.Views.SurfaceOrientation.Rotation270;

            public override Size ScaledScreenSize => Landscape ? new Size(640, 360) : new Size(360, 640);

            public override Size PixelScreenSize => new Size(ScaledScreenSize.Width * ScalingFactor, ScaledScreenSize.Height * ScalingFactor);

            public override double ScalingFactor => 2;
        }

        private class PlatformServices : IPlatformServices
        {
            private static readonly HttpClient _client = new HttpClient();

            public bool IsInvokeRequired => !MainLooper.IsMainThread;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => MainLooper.Current.Post(_ => action(), null);

            public Ticker CreateTicker() => new LoopTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 18;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    default: return 16;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await _client.GetAsync(uri, cancellationToken);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync();
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => Print($"uri: {uri}");

            /// <summary>
            /// Calls back on the main loop after each interval while the callback returns true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
                {
                    if (callback())
                        StartTimer(interval, callback);
                }));
            }

            public void QuitApplication() => MainLooper.Quit();

            /// <summary>
            /// What a renderer would measure: a text by its length and font size, wrapped to the
            /// width it is given; any other view as 40 x 40.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                string text = (view as Label)?.Text ?? (view as Button)?.Text;
                if (text == null)
                    return new SizeRequest(new Size(40, 40));

                double fontSize = (view as Label)?.FontSize ?? ((Button)view).FontSize;
                double width = Math.Max(1, text.Length) * fontSize * 0.5;
                double lines = 1;
                if (width > widthConstraint && widthConstraint > 0)
                {
                    lines = Math.Ceiling(width / widthConstraint);
                    width = widthConstraint;
                }

                return new SizeRequest(new Size(width, lines * fontSize * 1.3));
            }
        }

        /// <summary>
        /// Sends the animation signals about sixty times a second on the main loop while enabled.
        /// </summary>
        private class LoopTicker : Ticker
        {
            private int _run;

            protected override void EnableTimer()
            {
                Tick(++_run);
            }

            protected override void DisableTimer()
            {
                _run++;
            }

            private void Tick(int run)
            {
                Task.Delay(16).ContinueWith(_ => MainLooper.Current.Post(__ =>
                {
                    if (run != _run)
                        return;
                    SendSignals(-1);
                    Tick(run);
                }, null));
            }
        }
    }
}
