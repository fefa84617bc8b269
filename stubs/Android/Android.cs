// Stand-in for Mono.Android and Xamarin.Forms.Platform.Android (not served here). The Android
// device is not rebuilt: an activity is created and its OnCreate run on the host's main thread,
// and LoadApplication sets the app going as the device does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The resource ids are the constants of Resource.Designer.cs as they stand.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Content.PM
{
    // MainActivity.cs imports this namespace and uses nothing in it.
    public enum ConfigChanges
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public void StartActivity(Type type)
        {
            ((Activity)Activator.CreateInstance(type)).OnCreate(null);
        }

        // The device's side: makes the app's data folder, then starts the activity marked
        // MainLauncher in the app's assembly, on the main thread.
        public static void StartMainLauncher(Assembly app)
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify));
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Xamarin.Forms.Host.Invoke(() => new Activity().StartActivity(launcher));
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
            application.MainPage.SendAppearing();
        }
    }
}
