using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Pellavan.Controls;
using static AndroidHost.Host;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Tests
{
    public class ControlsTests
    {
        public ControlsTests()
        {
            Forms.Init(null, null);
        }

        [Fact]
        public void CoreAndGridButtonsFireTappedOnlyWhileActivated()
        {
            var taps = new List<object>();
            var core = new CoreButton { Field = new Label(), Icon = new Image() };
            var grid = new GridButton();
            core.Tapped += (s, e) => taps.Add(s);
            grid.Tapped += (s, e) => taps.Add(s);

            // Tap here is Host.Tap, brought in by the static using.
            Tap(core);
            Tap(grid);
            core.IsActivated = grid.IsActivated = false;
            Tap(core);
            Tap(grid);

            Assert.Equal(new object[] { core, grid }, taps);
            Assert.Equal(0.6, core.Opacity);
        }

        /// <summary>
        /// The platform's services, but with a main thread that runs what it is given only when
        /// the test runs it.
        /// </summary>
        public class MainThread : DispatchProxy
        {
            /// <summary>
            /// Every call other than BeginInvokeOnMainThread is forwarded to these services.
            /// </summary>
            public IPlatformServices Platform;
            /// <summary>
            /// Locked because tap handlers may queue work from a timer thread while the test reads
            /// the list.
            /// </summary>
            public readonly List<Action> Queue = new List<Action>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // DispatchProxy routes each interface call through here; only the main-thread call
                // is held back, and null fits its void return.
                if (method.Name != nameof(IPlatformServices.BeginInvokeOnMainThread))
                    return method.Invoke(Platform, args);
                lock (Queue)
                    Queue.Add((Action)args[0]);
                return null;
            }
        }

        [Fact]
        public void CoreAndGridButtonsAnswerTapsOnTheMainThread()
        {
            var platform = Device.PlatformServices;
            // Create returns an instance of a generated class deriving from MainThread, so the
            // cast through object reaches Platform and Queue.
            var services = DispatchProxy.Create<IPlatformServices, MainThread>();
            var mainThread = (MainThread)(object)services;
            mainThread.Platform = platform;
            Device.PlatformServices = services;
            try
            {
                var threads = new List<int>();
                var core = new CoreButton();
                var grid = new GridButton();
                core.Tapped += (s, e) => threads.Add(Environment.CurrentManagedThreadId);
                grid.Tapped += (s, e) => threads.Add(Environment.CurrentManagedThreadId);

                ((TapGestureRecognizer)core.GestureRecognizers[0]).SendTapped(core);
                ((TapGestureRecognizer)grid.GestureRecognizers[0]).SendTapped(grid);
                // Waits at most 5 seconds until a handler has run, which would fail the test, or
                // until both buttons have queued their work; a timeout is not itself a failure.
                SpinWait.SpinUntil(() => threads.Count > 0 || mainThread.Queue.Count >= 2, 5000);
                Assert.Empty(threads);
                // Running the queue on the test thread plays the main thread, so both handlers
                // must record this thread's id.
                lock (mainThread.Queue)
                    foreach (var action in mainThread.Queue.ToArray())
                        action();

                Assert.Equal(new[] { Environment.CurrentManagedThreadId, Environment.CurrentManagedThreadId }, threads);
                Assert.Equal((1.0, 1.0), (core.Opacity, grid.Opacity));
            }
            finally
            {
                Device.PlatformServices = platform;
            }
        }

        /// <summary>
        /// Not inlined, so the buttons live only in this frame and nothing in the test method keeps
        /// them reachable when it collects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LeaveUndisposed()
        {
            new BaseButton();
            // Its inner button goes first, as when the finalizer reaches that one first.
            var badge = new BadgeButton();
            ((CoreButton)badge.Children[0]).Dispose();
        }

        [Fact]
        public void ButtonsLeftUndisposedAreFinalizedQuietly()
        {
            // A finalizer that throws ends the test host.
            LeaveUndisposed();
            // There is no assert: the test passes if the finalizers run without ending the
            // process.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void BadgesShowNinetyNinePastNinetyNineAndClampBelowZero()
        {
            var badge = new BadgeButton { BadgeIcon = new Image() };
            var grid = new GridButton { BadgeIcon = new Image(), BadgeField = new Label() };
            // The BadgeButton's count shows in its only Label child.
            var label = badge.Children.OfType<Label>().Single();

            // 150 is above 99, so both show "99".
            badge.BadgeNum = grid.BadgeNum = 150;
            Assert.Equal(("99", true), (label.Text, label.IsVisible));
            Assert.Equal(("99", 1.0), (grid.BadgeField.Text, grid.BadgeField.Opacity));

            // 150 - 200 gives -50, which is clamped to 0, and AddToBadge returns that 0.
            Assert.Equal(0, badge.AddToBadge(-200));
            // A negative count is clamped to 0 and the badge is hidden.
            grid.BadgeNum = -1;
            Assert.Equal(("0", false), (label.Text, label.IsVisible));
            Assert.Equal((0, 0.0), (grid.BadgeNum, grid.BadgeIcon.Opacity));
        }

        [Fact]
        public void PCLButtonFiresClickedWithOpacityOrScaleFeedback()
        {
            var clicks = 0;
            var button = new PCLButton { Icon = new Image(), Text = "Σχολείο" };
            button.Clicked += (s, e) => clicks++;

            ((TapGestureRecognizer)button.Icon.GestureRecognizers[0]).SendTapped(button.Icon);
            Assert.Equal(0.6, button.Opacity);
            // Clicked comes after the opacity is restored; wait for it, not for a fixed time.
            Assert.True(SpinWait.SpinUntil(() => clicks == 1, 10000));
            Assert.Equal(1.0, button.Opacity);

            button.ScaleOnClick = true;
            Tap(button.Icon);
            // Rounded to 6 places so a tiny floating-point remainder from the scale feedback
            // cannot fail the check.
            Assert.Equal((2, 1.0), (clicks, Math.Round(button.Scale, 6)));
        }

        [Fact]
        public void BaseAndNotificationButtonsClickAndCountNotifications()
        {
            var clicks = 0;
            var button = new NotificationButton();
            button.SetIcon(new Image());
            button.SetLabel(new Label { Text = "Νέα" });
            button.BadgeIcon = new Image();
            button.Clicked += (s, e) => clicks++;

            Tap(button.Children.OfType<Image>().First());
            button.NumNotifications = 120;
            // The badge count is the button's last Label child.
            var badgeLabel = button.Children.OfType<Label>().Last();
            Assert.Equal((1, "99", true), (clicks, badgeLabel.Text, badgeLabel.IsVisible));
            // 120 - 200 is clamped to 0, and the badge label is hidden.
            Assert.Equal(0, button.AddNotifications(-200));
            Assert.False(badgeLabel.IsVisible);
        }

        [Fact]
        public async Task DrawerOpensClosesAndForwardsItemSelected()
        {
            var items = new List<object> { "Σχολείο", "Νέα" };
            var drawer = new Drawer(new DrawerViewModel { Width = 100, Header = new Label(), Source = items, ItemDelegate = () => new TextCell() });
            object selected = null;
            drawer.ItemSelected += (s, e) => selected = e.SelectedItem;

            await drawer.Open();
            Assert.True(drawer.IsVisible);
            // A second Open while the drawer is already open gives null instead of a task.
            Assert.Null(drawer.Open());
            // Close finishes on the caller's context, as on the UI thread.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            await drawer.Close();
            Assert.False(drawer.IsVisible);

            // Selecting in the drawer's inner ListView must raise the drawer's own ItemSelected
            // with the same item.
            drawer.Children.OfType<StackLayout>().Single().Children.OfType<ListView>().Single().SelectedItem = items[1];
            Assert.Equal("Νέα", selected);
        }

        [Fact]
        public void GButtonIsActivatedAndTracerPrefixesMessages()
        {
            var button = new GButton();
            Assert.True(button.IsActivated);
            button.IsActivated = false;
            Assert.False(button.IsActivated);

            object traced = null;
            EventHandler handler = (s, e) => traced = s;
            Tracer.Traced += handler;
            Tracer.Write("σελίδα");
            Tracer.Traced -= handler;
            // Tracer hands the prefixed message to its handlers as the sender.
            Assert.Equal("Pellavan.Controls --------> σελίδα", traced);
        }
    }
}
