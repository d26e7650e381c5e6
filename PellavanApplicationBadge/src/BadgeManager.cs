namespace Pellavan.ApplicationBadge
{
    /// <summary>
    /// Sets the count on the app icon's badge through the platform's updater.
    /// </summary>
    public static class BadgeManager
    {
        static IBadgeUpdater updater;

        public static void Initialize(IBadgeUpdater badgeUpdater)
        {
            updater = badgeUpdater;
        }

        /// <summary>
        /// Does nothing until the platform has initialised the manager.
        /// </summary>
        public static void SetBadgeCount(int count)
        {
            updater?.SetBadgeCount(count);
        }
    }

    public interface IBadgeUpdater
    {
        void SetBadgeCount(int count);
    }
}
