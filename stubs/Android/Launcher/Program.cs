// The device's part of starting the app, and no more: it starts the activity marked MainLauncher
// in the Android head's assembly, waits for the first page to fill its list, and prints that
// page's title and the rows of its list.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;

class Program
{
    static int Main()
    {
        Activity.StartMainLauncher(Assembly.Load("Money.Droid"));
        var page = Host.CurrentPage;
        var list = Host.Invoke(() => Host.Descendants(page).OfType<RadListView>().First());
        if (!Host.WaitFor(() => list.ItemsSource != null) || Host.Errors.Count > 0)
        {
            Console.Error.WriteLine("The list was not filled. " + string.Join("\n", Host.Errors));
            return 1;
        }
        Console.WriteLine(Host.Invoke(() => page.Title));
        foreach (var row in Host.Invoke(() => list.LogicalChildren.ToList()))
            Console.WriteLine(string.Join(" | ", Host.Texts(row)));
        return 0;
    }
}
