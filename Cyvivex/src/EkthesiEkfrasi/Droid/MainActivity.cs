/*
 * Hosts the Xamarin.Forms app on Android. It locks portrait orientation, initialises Forms,
 * dialogs and Firebase Analytics, stores display metrics in the shared AppManager, installs image
 * resizing and badge updating, and then loads App. Push-notification intents go to the Firebase
 * plugin both at creation and when a new intent arrives.
 */
using System.Drawing;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using Pellavan.Sylemex;
using Pellavan.ResourcesDroid;
using Pellavan.ApplicationBadgeDroid;
using Pellavan.ApplicationBadge;
using IO.Github.Leolin.Shortcutbadger;
using Android.Content;
using Firebase.Analytics;
using Acr.UserDialogs;
using Plugin.FirebasePushNotification;

namespace EkthesiEkfrasi.Droid
{
    [Activity(Label = "EkthesiEkfrasi", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public  class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {

            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            base.OnCreate(bundle);
            // Forms.Init has to run before LoadApplication.
            Xamarin.Forms.Forms.Init(this, bundle);
            UserDialogs.Init(this);
            FirebaseAnalytics.GetInstance(this);

            // set config
            AppManager.Shared.Config = new EkthesiEkfrasiConfig();

            // Width and height are raw pixels and Scale is the density factor, so 1080 px at
            // density 3 is 360 dp.
            AppManager.Shared.Dims.Width = this.Resources.DisplayMetrics.WidthPixels;
			AppManager.Shared.Dims.Height = this.Resources.DisplayMetrics.HeightPixels;
            AppManager.Shared.Dims.Scale = this.Resources.DisplayMetrics.Density;
            Pellavan.Resources.ImageManager.Shared.Resizer = new ImageResizer();
            BadgeManager.Initialize(new BadgeUpdater(this.ApplicationContext));


            LoadApplication(new App());

            // Runs after LoadApplication, so the intent that started the activity is handled once
            // the app is loaded.
            FirebasePushNotificationManager.ProcessIntent(this.Intent,true);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Handles intents delivered to an already running instance, which do not pass through
            // OnCreate.
            FirebasePushNotificationManager.ProcessIntent(intent,true);
        }
    }
}
