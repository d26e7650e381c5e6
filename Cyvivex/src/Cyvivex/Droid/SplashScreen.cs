/*
 * Launcher activity that locks portrait orientation, starts the main Forms activity and finishes
 * itself, so it only briefly shows its window theme.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Cyvivex.Droid
{
    [Activity(MainLauncher = true, NoHistory = true, Label = "Έκθεση-Έκφραση", Theme = "@style/Theme.Splash", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]

    public class SplashScreen : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            RequestedOrientation = ScreenOrientation.Portrait;
            base.OnCreate(bundle);
            Intent intent = new Intent(this, typeof(EkthesiEkfrasi.Droid.MainActivity));
            StartActivity(intent);
            // Finish plus NoHistory keeps this activity off the back stack, so Back never returns
            // here.
            Finish();
        }
	}
}
