// Stand-in for the Android device and its launcher: it launches the activity marked MainLauncher,
// as Android does, then is the screen and the finger in text. It prints the current page (texts
// and each thing one can tap, numbered) and acts on what the user types: a number taps that
// thing, `back` is the back key, `link URL` follows a link in the web view, `notify ID|TITLE|BODY`
// delivers a tapped push notification to the running activity. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Xamarin.Forms;

namespace AndroidHost
{
    public static class ElementTree
    {
        public static IEnumerable<Element> Descendants(this Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var descendant in child.Descendants())
                    yield return descendant;
        }
    }

    public class Host
    {
        readonly List<Action> actions = new List<Action>();
        readonly HashSet<Label> named = new HashSet<Label>();
        readonly Dictionary<WebView, WebViewStandIn> webViews = new Dictionary<WebView, WebViewStandIn>();
        Page shownPage;

        public static void Main()
        {
            var host = new Host();
            host.Launch();
            Console.Write(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && host.Do(line))
            {
                Console.Write(host.Screen());
            }
        }

        public Page CurrentPage
        {
            get { return (Application.Current.MainPage as NavigationPage)?.CurrentPage ?? Application.Current.MainPage; }
        }

        public void Launch()
        {
            var launcher = typeof(Cyvivex.Droid.SplashScreen).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            new Context().StartActivity(new Intent(null, launcher));
            Settle();
        }

        /// <summary>
        /// Acts on one line of input; false when the app has ended.
        /// </summary>
        public bool Do(string line)
        {
            line = line.Trim();
            var activity = Activity.Running.Last();
            if (int.TryParse(line, out int number) && number >= 1 && number <= actions.Count)
            {
                actions[number - 1]();
            }
            else if (line == "back")
            {
                // The root page lets the key through: the activity finishes and the app ends.
                if (!Application.Current.MainPage.SendBackButtonPressed())
                {
                    activity.Finish();
                    return false;
                }
            }
            else if (line.StartsWith("link ") && CurrentPage.Descendants().OfType<WebView>().FirstOrDefault() is WebView webView)
            {
                webViews[webView].Navigate(line.Substring(5).Trim(), false);
            }
            else if (line.StartsWith("notify "))
            {
                var parts = line.Substring(7).Split('|');
                var intent = new Intent(activity, activity.GetType());
                intent.PutExtra("id", parts[0]).PutExtra("title", parts.ElementAtOrDefault(1)).PutExtra("body", parts.ElementAtOrDefault(2));
                activity.DeliverNewIntent(intent);
            }
            else
            {
                Console.WriteLine("? a number, back, link URL, notify ID|TITLE|BODY");
            }
            Settle();
            return true;
        }

        /// <summary>
        /// Waits until taps, timers and page loads are done, giving the shown page its lifecycle
        /// calls and its web views their stand-in, as the renderer would.
        /// </summary>
        public void Settle()
        {
            bool attached;
            do
            {
                while (AndroidPlatformServices.Pending > 0 || WebViewStandIn.Loading > 0)
                    Thread.Sleep(10);
                var page = CurrentPage;
                if (page != shownPage)
                {
                    shownPage?.SendDisappearing();
                    shownPage = page;
                    page.SendAppearing();
                }
                attached = false;
                foreach (var webView in page.Descendants().OfType<WebView>().Where(w => !webViews.ContainsKey(w)).ToList())
                {
                    webViews[webView] = new WebViewStandIn(webView);
                    attached = true;
                }
            }
            while (attached);
        }

        /// <summary>
        /// The current page in text: its texts, and each thing one can tap numbered.
        /// </summary>
        public string Screen()
        {
            actions.Clear();
            named.Clear();
            var text = new StringBuilder();
            text.AppendLine("== " + CurrentPage.GetType().Name + " ==");
            Describe(CurrentPage, text);
            return text.ToString();
        }

        void Describe(Element element, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                var view = (View)element;
                AddAction(text, Name(view), () => Tap(view));
            }
            else if (element is Label label && !named.Contains(label) && !string.IsNullOrEmpty(label.Text))
            {
                text.AppendLine(label.Text);
            }
            else if (element is ListView list)
            {
                DescribeRows(list, text);
            }
            else if (element is WebView webView)
            {
                text.AppendLine("web: " + (webViews.TryGetValue(webView, out var standIn) ? standIn.Address : null));
            }
            else
            {
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Describe(child, text);
            }
        }

        /// <summary>
        /// The buttons answer a tap a moment later, by their Tapped or Clicked event (on the
        /// button, or on the button around the tapped icon): the host waits for it, a second at
        /// most, as a deactivated button never answers.
        /// </summary>
        public static void Tap(View view)
        {
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().First();
            var target = view.GetType().GetEvent("Tapped") != null ? (object)view : view.Parent;
            var answer = target.GetType().GetEvent("Tapped") ?? target.GetType().GetEvent("Clicked");
            using (var answered = new ManualResetEventSlim())
            {
                EventHandler handler = (sender, e) => answered.Set();
                answer?.AddEventHandler(target, handler);
                tap.SendTapped(view);
                answered.Wait(answer == null ? 0 : 1000);
                answer?.RemoveEventHandler(target, handler);
            }
        }

        /// <summary>
        /// A tappable thing is named by its texts, or else by the texts beside it.
        /// </summary>
        string Name(View view)
        {
            var labels = view.Descendants().OfType<Label>().ToList();
            if (labels.Count == 0 && view.Parent != null)
                labels = ((IElementController)view.Parent).LogicalChildren.OfType<Label>().ToList();
            labels = labels.Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).ToList();
            named.UnionWith(labels);
            return labels.Count == 0 ? "(" + view.Parent?.GetType().Name + " icon)" : string.Join(" ", labels.Select(l => l.Text));
        }

        void DescribeRows(ListView list, StringBuilder text)
        {
            var cells = list.TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                int index = i;
                var cell = cells[i];
                var labels = cell.Descendants().OfType<Label>().Where(l => !string.IsNullOrEmpty(l.Text)).ToList();
                var font = labels.FirstOrDefault()?.FontFamily;
                AddAction(text, string.Join(" | ", labels.Select(l => l.Text)) + (font == null ? "" : " {" + font + "}"), () => list.NotifyRowTapped(index, cell));
                foreach (var menuItem in cell.ContextActions)
                    AddAction(text, "    " + menuItem.Text, () => ((IMenuItemController)menuItem).Activate());
            }
        }

        void AddAction(StringBuilder text, string name, Action action)
        {
            actions.Add(action);
            text.AppendLine("[" + actions.Count + "] " + name);
        }
    }
}
