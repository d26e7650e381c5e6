// Stand-in for the Android web view renderer: it loads each address with HttpClient, reports
// Navigating and Navigated (Success, or Failure when it can't be fetched) and keeps the history
// for CanGoBack and GoBack. The page is not drawn.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AndroidHost
{
    public class WebViewStandIn : IWebViewDelegate
    {
        static readonly HttpClient http = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };
        static int loading;
        public static int Loading => loading;

        readonly WebView view;
        readonly List<string> history = new List<string>();
        bool settingSource;

        public WebViewStandIn(WebView view)
        {
            this.view = view;
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName && !settingSource)
                    view.Source?.Load(this);
            };
            ((IWebViewController)view).GoBackRequested += (sender, e) =>
            {
                if (history.Count > 1)
                    Navigate(history[history.Count - 2], true);
            };
            view.Source?.Load(this);
        }

        public string Address => history.LastOrDefault();

        /// <summary>
        /// An HTML source loads nothing in this stub, unlike the Android renderer, which shows the
        /// HTML in the web view.
        /// </summary>
        public void LoadHtml(string html, string baseUrl)
        {
        }

        public void LoadUrl(string url)
        {
            Navigate(url, false);
        }

        /// <summary>
        /// The page may cancel the navigation, or replace the source while it is told.
        /// </summary>
        public void Navigate(string url, bool back)
        {
            var navigationEvent = back ? WebNavigationEvent.Back : WebNavigationEvent.NewPage;
            var source = new UrlWebViewSource { Url = url };
            var current = view.Source;
            var navigating = new WebNavigatingEventArgs(navigationEvent, source, url);
            ((IWebViewController)view).SendNavigating(navigating);
            if (navigating.Cancel || view.Source != current)
                return;

            Interlocked.Increment(ref loading);
            http.GetAsync(url).ContinueWith(t =>
            {
                bool success = t.Status == TaskStatus.RanToCompletion;
                if (success)
                {
                    if (back)
                        history.RemoveAt(history.Count - 1);
                    else if (Address != url)
                        history.Add(url);
                    ((IWebViewController)view).CanGoBack = history.Count > 1;
                    settingSource = true;
                    view.Source = source;
                    settingSource = false;
                }
                ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(navigationEvent, source, url, success ? WebNavigationResult.Success : WebNavigationResult.Failure));
                Interlocked.Decrement(ref loading);
            });
        }
    }
}
