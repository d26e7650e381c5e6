/*
 * Android updater for the icon badge: BadgeManager passes counts to it after Initialize, and
 * ShortcutBadger applies them through the held context.
 */
using Android.Content;
using IO.Github.Leolin.Shortcutbadger;
using Pellavan.ApplicationBadge;

namespace Pellavan.ApplicationBadgeDroid
{
    public class BadgeUpdater : IBadgeUpdater
    {
        readonly Context context;

        public BadgeUpdater(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// A count of zero removes the badge.
        /// </summary>
        public void SetBadgeCount(int count)
        {
            // Negative counts clear the badge too.
            if (count > 0)
                ShortcutBadger.ApplyCount(context, count);
            else
                ShortcutBadger.RemoveCount(context);
        }
    }
}
