using System;
using System.IO;
using System.Linq;
using AndroidHost;
using EkthesiEkfrasi;
using Pellavan.Controls;
using Pellavan.Sylemex;
using Pellavan.Sylemex.Controls;
using Pellavan.Sylemex.Models;
using Pellavan.Sylemex.Views;
using Pellavan.Sylemex.Web;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the app through the host, as Android does, and acts on it as a user would; what
    /// the stand-ins print (alerts, addresses opened outside, the icon badge) is kept.
    /// </summary>
    public class AppTestBase : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put it back; otherwise later tests would keep writing into this
        /// test's writer.
        /// </summary>
        readonly TextWriter console = Console.Out;
        protected readonly StringWriter output = new StringWriter();
        protected readonly Host host = new Host();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own host and output,
        /// and prints made while launching are captured too.
        /// </summary>
        public AppTestBase()
        {
            Console.SetOut(output);
            host.Launch();
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        /// <summary>
        /// Taps the first numbered thing whose line holds the text, and gives the new screen.
        /// </summary>
        protected string Tap(string text)
        {
            // Numbered lines look like "[5] (BaseButton icon)"; First throws when no such line
            // holds the text.
            var line = host.Screen().Split('\n').First(l => l.StartsWith("[") && l.Contains(text));
            // The text between the brackets, "5" in that example, is the command the host is
            // given.
            host.Do(line.Substring(1, line.IndexOf(']') - 1));
            return host.Screen();
        }

        protected T Find<T>() where T : Element
        {
            return host.CurrentPage.Descendants().OfType<T>().First();
        }
    }

    public class AppTests : AppTestBase
    {
        /// <summary>
        /// Read afresh on each use; tests that change its Url restore it in finally, since
        /// WebManager.Shared outlives the test.
        /// </summary>
        static WebPageObject FirstSchoolPage => WebManager.Shared.SchoolPages.Children[0].Value;

        [Fact]
        public void StartShowsTheHomeButtonsInTheirGrid()
        {
            var screen = host.Screen();

            Assert.StartsWith("== HomePage ==", screen);
            Assert.Contains("[5] (BaseButton icon)", screen);
            // The home grid is taken to be the first grid with exactly four buttons.
            var grid = host.CurrentPage.Descendants().OfType<Grid>().First(g => g.Children.Count == 4);
            // Each cell becomes its label text plus column then row, so "E-learning 01" means
            // column 0, row 1.
            var cells = grid.Children.Select(b => b.Descendants().OfType<Label>().First().Text + " " + Grid.GetColumn(b) + Grid.GetRow(b));
            Assert.Equal(new[] { "Σχολείο 00", "Διαγωνίσματα 10", "E-learning 01", "Νέα 11" }, cells);
            Assert.IsType<NotificationButton>(grid.Children[3]);
        }

        [Fact]
        public void SchoolRowsOpenWebPagesOrSubListsAndBackReturnsToTheParent()
        {
            var screen = Tap("Σχολείο");
            Assert.StartsWith("== SchoolPage ==", screen);
            Assert.All(WebManager.Shared.SchoolPages.Children, page => Assert.Contains("] " + page.Value.MenuText, screen));

            // Carriage returns are dropped so the two-line prefix matches whatever line ending the
            // screen uses.
            Assert.StartsWith("== WebPagesListPage ==\nΤμήματα", Tap("Τμήματα").Replace("\r", ""));
            // Opening Τμήματα makes its subtree current; back must make the school root current
            // again.
            Assert.Same(WebManager.Shared.SchoolPages.Children[1], WebManager.Shared.GetCurrentTree());
            host.Do("back");
            Assert.Same(WebManager.Shared.SchoolPages, WebManager.Shared.GetCurrentTree());

            Tap(FirstSchoolPage.MenuText);
            Assert.True(((WebViewPage)host.CurrentPage).BackWiredToWebview);
        }

        [Fact]
        public void TestsRowsShowTheirSelectedIconWhileTappedAndTheListClearsTheSelection()
        {
            Tap("Διαγωνίσματα");
            var list = Find<SylemexList>();
            var rows = list.ItemsSource.Cast<ListViewCellModel>().ToList();
            Assert.Equal(4, rows.Count(r => r.Icon != null && r.IconSelected != null));

            var cell = (ViewCell)list.TemplatedItems[2];
            var icons = cell.View.Descendants().OfType<Image>().ToList();
            list.NotifyRowTapped(2, cell);
            // Read before host.Settle, while the tap still shows; after it the selection has been
            // cleared and a web page opened.
            Assert.Equal((false, true, true), (icons[0].IsVisible, icons[1].IsVisible, rows[2].IsSelected));
            host.Settle();
            Assert.Equal((true, false, null), (icons[0].IsVisible, rows[2].IsSelected, list.SelectedItem));
            Assert.IsType<WebViewPage>(host.CurrentPage);
        }

        [Fact]
        public void ContactOpensItsRootPageWithAHomeAndNoBackButton()
        {
            var screen = Tap("(BaseButton icon)");

            Assert.StartsWith("== WebViewPage ==\nΕπικοινωνία", screen.Replace("\r", ""));
            // Exactly one PCLButton line: the home button, with no back button beside it.
            Assert.Single(screen.Split('\n'), l => l.Contains("(PCLButton icon)"));
            Assert.StartsWith("== HomePage ==", Tap("(PCLButton icon)"));
        }

        /// <summary>
        /// Gives the school no e-learning address.
        /// </summary>
        class ConfigWithoutElearning : EkthesiEkfrasiConfig
        {
            public override string BaseSylemexURL => null;
        }

        [Fact]
        public void ElearningOpensItsAddressOrAlertsWhenTheSchoolHasNone()
        {
            // The first tap, with the launched config, prints an OPEN line; the second, after the
            // swap, raises the alert and stays home.
            Tap("E-learning");
            AppManager.Shared.Config = new ConfigWithoutElearning();
            var screen = Tap("E-learning");

            Assert.Contains("OPEN http://localhost:8000/elearning/", output.ToString());
            Assert.Contains("ALERT " + AppManager.Shared.Strings.HasNoSylemexCloudMessage, output.ToString());
            Assert.StartsWith("== HomePage ==", screen);
        }

        [Fact]
        public void AFailedLoadShowsTheNetworkAlertAndHidesTheWebView()
        {
            var url = FirstSchoolPage.Url;
            // A local address on a port from TestServer.FreePort, which this test expects to fail
            // to load.
            FirstSchoolPage.Url = "http://127.0.0.1:" + TestServer.FreePort() + "/";
            try
            {
                Tap("Σχολείο");
                var screen = Tap(FirstSchoolPage.MenuText);

                Assert.Contains("ALERT " + AppManager.Shared.Strings.NetworkError + ": " + AppManager.Shared.Strings.NetworkErrorMessage, output.ToString());
                // No "web:" line means the screen shows no web view.
                Assert.DoesNotContain("web:", screen);
            }
            finally
            {
                FirstSchoolPage.Url = url;
            }
        }

        [Fact]
        public void PdfLinksOpenOutsideAndBackWalksTheWebHistoryFirst()
        {
            var url = FirstSchoolPage.Url;
            using (var server = new TestServer())
            {
                FirstSchoolPage.Url = server.Url + "about.html";
                try
                {
                    Tap("Σχολείο");
                    Tap(FirstSchoolPage.MenuText);
                    // The host's link command follows a link inside the web view: the HTML page
                    // loads in place, while the PDF is opened outside as an OPEN line.
                    host.Do("link " + server.Url + "classes.html");
                    host.Do("link " + server.Url + "timetable.pdf");

                    Assert.Contains("OPEN " + server.Url + "timetable.pdf", output.ToString());
                    Assert.Contains("web: " + server.Url + "classes.html", host.Screen());
                    // Back first steps the web history from classes.html to about.html, and only
                    // then leaves the page for SchoolPage.
                    host.Do("back");
                    Assert.Contains("web: " + server.Url + "about.html", host.Screen());
                    host.Do("back");
                    Assert.IsType<SchoolPage>(host.CurrentPage);
                }
                finally
                {
                    FirstSchoolPage.Url = url;
                }
            }
        }

        [Fact]
        public void HeaderButtonsRaiseButtonClicked()
        {
            var left = new PCLButton { Icon = new Image() };
            var right = new PCLButton { Icon = new Image() };
            var header = new Header { LeftButton = left };
            var large = new LargeHeader { RightButton = right };
            HeaderEventArgs clicked = null, clickedLarge = null;
            header.ButtonClicked += (s, e) => clicked = e;
            large.ButtonClicked += (s, e) => clickedLarge = e;

            // The icons themselves are tapped, so each header must pass the click on with the
            // PCLButton as the event's Button.
            Host.Tap(left.Icon);
            Host.Tap(right.Icon);

            Assert.Same(left, clicked.Button);
            Assert.Same(right, clickedLarge.Button);
        }
    }
}
