// Stand-in for the Android platform classes the app calls (Mono.Android cannot run here):
// activities, contexts, intents with string extras, bundles and display metrics. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        /// <summary>
        /// The activities started and not finished, the top one last.
        /// </summary>
        public static readonly List<Activity> Running = new List<Activity>();

        public Intent Intent { get; set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        public Context ApplicationContext { get; } = new Context();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        internal void Create(Intent intent)
        {
            Intent = intent;
            Running.Add(this);
            OnCreate(null);
        }

        /// <summary>
        /// What the system does when an intent reaches this running activity.
        /// </summary>
        public void DeliverNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        public void Finish()
        {
            Running.Remove(this);
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        /// <summary>
        /// Creates the intent's activity and runs its OnCreate, as Android does.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            ((Android.App.Activity)Activator.CreateInstance(intent.Component)).Create(intent);
        }
    }

    public class Intent
    {
        public Intent(Context context, Type type)
        {
            Component = type;
        }

        public Type Component { get; }

        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified,
        Portrait
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    /// <summary>
    /// A 1080 x 1920 phone at density 3.
    /// </summary>
    public class DisplayMetrics
    {
        public int WidthPixels { get; } = 1080;
        public int HeightPixels { get; } = 1920;
        public float Density { get; } = 3;
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

// Only for the usings of the activities.
namespace Android.Runtime { class Namespace { } }
namespace Android.Views { class Namespace { } }
namespace Android.Widget { class Namespace { } }
