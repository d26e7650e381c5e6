/*
 * Tests the news list through the launched app, sending notifications with the host's notify
 * command. The class observes MessagesManager to read what is stored, and reads the icon badge
 * from the last ICON BADGE line printed. Messages use ids from 900001 up and are deleted in
 * finally so they do not remain for later tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pellavan.Sylemex;
using Pellavan.Sylemex.Models;
using Xunit;

namespace Tests
{
    public class NewsTests : AppTestBase, IMessagesObserver
    {
        List<MessageModel> stored;

        void IMessagesObserver.MessagesUpdated(List<MessageModel> messages)
        {
            stored = messages;
        }

        /// <summary>
        /// The messages in the database, as a new observer gets them.
        /// </summary>
        List<MessageModel> Stored()
        {
            // Registering hands the current messages to MessagesUpdated, so stored is only fresh
            // if that happens during this call.
            MessagesManager.Shared.RegisterObserver(this);
            MessagesManager.Shared.UnregisterObserver(this);
            return stored;
        }

        /// <summary>
        /// Substring(11) skips "ICON BADGE " and Trim drops the carriage return, leaving a count or
        /// "none".
        /// </summary>
        string IconBadge => output.ToString().Split('\n').Last(l => l.StartsWith("ICON BADGE")).Substring(11).Trim();

        void Clean(params int[] ids)
        {
            foreach (var id in ids)
                MessagesManager.Shared.DeleteMessage(id);
        }

        [Fact]
        public void NotificationsAreListedNewestFirstReadAndDeletedWithTheBadges()
        {
            var date = DateTime.Now.ToString("dd/MM/yyyy");
            try
            {
                host.Do("notify 900001|Εκδρομή|Την Παρασκευή στις 8");
                host.Do("notify 900002|Γιορτή|Το Σάββατο");
                // The count is read rather than assumed, since older messages may already be
                // stored.
                int unread = int.Parse(IconBadge);
                Assert.Contains("] Νέα " + unread, host.Screen());

                var screen = Tap("Νέα");
                // Unread rows are bold, and the newer Γιορτή must sit above Εκδρομή.
                int newer = screen.IndexOf("] Γιορτή | " + date + " {OpenSans-Bold}");
                Assert.InRange(newer, 0, screen.IndexOf("] Εκδρομή | " + date + " {OpenSans-Bold}"));

                screen = Tap("Εκδρομή");
                Assert.Contains("ALERT Εκδρομή: Την Παρασκευή στις 8", output.ToString());
                Assert.Contains("] Εκδρομή | " + date + " {OpenSans-Regular}", screen);
                Assert.Equal((unread - 1).ToString(), IconBadge);
                host.Do("back");
                Assert.Contains("] Νέα " + (unread - 1), host.Screen());

                var lines = Tap("Νέα").Split('\n').ToList();
                // The delete item is the line just after its message row.
                var delete = lines[lines.FindIndex(l => l.Contains("] Γιορτή")) + 1];
                Assert.Contains(AppManager.Shared.Strings.DeleteText, delete);
                host.Do(delete.Substring(1, delete.IndexOf(']') - 1));
                Assert.DoesNotContain("Γιορτή", host.Screen());
                Assert.DoesNotContain(Stored(), m => m.Id == 900002);
                // "none" comes from RemoveCount and is read here as 0.
                Assert.Equal((unread - 2).ToString(), IconBadge.Replace("none", "0"));
            }
            finally
            {
                Clean(900001, 900002);
            }
        }

        [Fact]
        public void TheSameIdTwiceIsStoredOnce()
        {
            try
            {
                host.Do("notify 900003|Ανακοίνωση|Πρώτη φορά");
                host.Do("notify 900003|Ανακοίνωση|Δεύτερη φορά");

                // The second notify with the same id leaves the first body in place.
                Assert.Equal("Πρώτη φορά", Stored().Single(m => m.Id == 900003).Body);
            }
            finally
            {
                Clean(900003);
            }
        }

        [Fact]
        public void AMessageStoredUnderOneCultureReadsBackUnderAnother()
        {
            var culture = CultureInfo.CurrentCulture;
            // Day 14 cannot be a month, so reading an en-US date as day-first, or the reverse,
            // would fail or change the date.
            var date = new DateTime(2026, 12, 14, 8, 15, 0);
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                MessagesManager.Shared.AddMessage(new MessageModel { Id = 900004, Title = "Εκδρομή", Body = "Την Παρασκευή", DateCreated = date });
                CultureInfo.CurrentCulture = new CultureInfo("el-GR");

                Assert.Equal(date, Stored().Single(m => m.Id == 900004).DateCreated);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Clean(900004);
            }
        }
    }
}
