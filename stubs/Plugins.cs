// Stand-ins for the Android-only plugins: Acr.UserDialogs (alerts are printed), Firebase
// Analytics (nothing is sent), Plugin.FirebasePushNotification (notifications come from intents)
// and ShortcutBadger (the launcher icon's badge is printed).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; private set; }

        public static void Init(Activity activity)
        {
            Instance = new UserDialogs();
        }

        public void Alert(string message, string title = null)
        {
            Console.WriteLine("ALERT " + (title == null ? "" : title + ": ") + message);
        }
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        /// <summary>
        /// Each call gives a new object here, whereas Firebase's GetInstance returns one shared
        /// instance.
        /// </summary>
        public static FirebaseAnalytics GetInstance(Context context)
        {
            return new FirebaseAnalytics();
        }
    }
}

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
    }

    public class FirebasePushNotification
    {
        /// <summary>
        /// Never raised in this stub, while the plugin raises it when a notification arrives.
        /// </summary>
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationOpened;

        internal void SendOpened(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationDataEventArgs { Data = data });
        }
    }

    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotification Current { get; } = new FirebasePushNotification();
    }

    public static class FirebasePushNotificationManager
    {
        /// <summary>
        /// An intent with extras is a tapped notification: they are handed on as its data.
        /// </summary>
        public static void ProcessIntent(Intent intent, bool enableDelayedResponse = true)
        {
            if (intent != null && intent.Extras.Count > 0)
            {
                var data = new Dictionary<string, object>();
                foreach (var extra in intent.Extras)
                    data[extra.Key] = extra.Value;
                CrossFirebasePushNotification.Current.SendOpened(data);
            }
        }
    }
}

namespace IO.Github.Leolin.Shortcutbadger
{
    public static class ShortcutBadger
    {
        /// <summary>
        /// Always true here, whereas ShortcutBadger returns false on launchers it cannot badge.
        /// </summary>
        public static bool ApplyCount(Context context, int badgeCount)
        {
            Console.WriteLine("ICON BADGE " + badgeCount);
            return true;
        }

        public static bool RemoveCount(Context context)
        {
            Console.WriteLine("ICON BADGE none");
            return true;
        }
    }
}
