/*
 * A launcher activity drawn with the splash theme starts the main activity, which sets up
 * Xamarin.Forms and loads the shared App.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Money.Droid
{
    /// <summary>
    /// NoHistory drops the splash from the back stack, so pressing Back from the main screen does
    /// not return to it.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            await Task.Delay(TimeSpan.FromSeconds(0));

            StartActivity(typeof(MainActivity));
        }
    }

    [Activity]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Forms must be initialized before LoadApplication builds the App.
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
