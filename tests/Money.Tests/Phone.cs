/*
 * Acts as the user on the phone for the tests. The constructor starts the app as the device does,
 * on an empty data folder, and waits for the budget list. The helpers find controls by
 * AutomationId or x:Name on the page now shown, then tap, type, pick or select through Host on the
 * main thread. Dispose fails the test if the main thread threw. Pages change and lists refill
 * after the action that caused them, so helpers that move between pages end by waiting for the
 * page or rows they expect. Host and Global are static and shared, so the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Money.Tests
{
    // The user's hands on the phone: each test starts the app as the device does, on a fresh data
    // folder, and ends with nothing thrown on the main thread.
    public abstract class PhoneTest : IDisposable
    {
        protected PhoneTest()
        {
            // The invariant culture on this and later threads makes the figures and dates the
            // tests compare come out as 100.00 and 01/20/2026.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Each test gets a new folder. On Linux, .NET takes LocalApplicationData from
            // XDG_DATA_HOME, so the app starts with no data and its database is expected at
            // DbFile.
            var data = Path.Combine(Path.GetTempPath(), "money-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            DbFile = Path.Combine(data, "DB.db");
            // These are cleared on the main thread, where they are filled. The lists are static
            // and would otherwise keep the last test's entries.
            Host.Invoke(() =>
            {
                Host.Errors.Clear();
                Host.Alerts.Clear();
                Host.AlertAnswer = false;
            });
            Activity.StartMainLauncher(Assembly.Load("Money.Droid"));
            // Waits for the first row, the example budget that a fresh start shows.
            WaitRows("Budget list", rows => rows.Count > 0);
        }

        protected string DbFile { get; }

        public void Dispose()
        {
            // xUnit calls this after each test, and anything Host caught on the main thread fails
            // that test here.
            Assert.Empty(Host.Invoke(() => Host.Errors.ToList()));
        }

        protected static Page Page => Host.CurrentPage;

        protected static void Wait(Func<bool> condition, string what)
        {
            Assert.True(Host.WaitFor(condition), "Timed out waiting for " + what);
        }

        protected static T WaitPage<T>() where T : Page
        {
            // Waits for the page type, then reads the current page again.
            Wait(() => Host.CurrentPage is T, typeof(T).Name);
            return (T)Host.CurrentPage;
        }

        protected static RadListView List(string id) => Host.Find<RadListView>(Page, id);

        /// <summary>
        /// Gives one string per row, with the row's labels joined by " | ".
        /// </summary>
        protected static List<string> Rows(string list)
        {
            return Host.Invoke(() => List(list).LogicalChildren.Select(row => string.Join(" | ", Host.Texts(row))).ToList());
        }

        protected static List<string> WaitRows(string list, Func<List<string>, bool> condition)
        {
            Wait(() => condition(Rows(list)), "the rows of " + list);
            return Rows(list);
        }

        /// <summary>
        /// The element must be a ToolbarItem or a Button; anything else fails the cast in Host.Tap.
        /// </summary>
        protected static void Tap(string id) => Host.Tap(Host.Find<Element>(Page, id));

        protected static void Type(string id, string text) => Host.Type(Host.Find<Xamarin.Forms.Entry>(Page, id), text);

        /// <summary>
        /// Sets the date directly, as a pick would.
        /// </summary>
        protected static void Pick(string id, DateTime date) => Host.Invoke(() => Host.Find<RadDatePicker>(Page, id).Date = date);

        protected static void Select(string list, string rowText)
        {
            var row = Row(list, rowText);
            // The selected item is the row's BindingContext, which is the item the row was made
            // from.
            Host.Invoke(() => List(list).SelectedItem = row.BindingContext);
        }

        // Taps the ">" of the row.
        protected static void Open(string list, string rowText)
        {
            Host.Tap(Host.Find<Button>(Row(list, rowText), "Button navigate to details list"));
        }

        // Waits for the row with that label, as the user waits for the list to show it.
        static Element Row(string list, string rowText)
        {
            // A row matches when one of its labels equals rowText exactly, and the first match is
            // taken.
            Wait(() => List(list).LogicalChildren.Any(row => Host.Texts(row).Contains(rowText)), rowText + " in " + list);
            return Host.Invoke(() => List(list).LogicalChildren.First(row => Host.Texts(row).Contains(rowText)));
        }

        protected static List<string> Alerts => Host.Invoke(() => Host.Alerts.ToList());

        /// <summary>
        /// Reads on the test thread and blocks until the query is done.
        /// </summary>
        protected static List<T> Table<T>() where T : new() => Global.DB.Table<T>().ToListAsync().Result;

        /// <summary>
        /// Single fails when no budget, or more than one, has that name.
        /// </summary>
        private protected static Accounting Budget(string name) => Table<Accounting>().Single(a => a.Name == name);

        private protected static List<Money.Model.Month> Months(string budget)
        {
            var id = Budget(budget).ID;
            // The months are ordered by Date, so index 0 is the budget's first month.
            return Table<Money.Model.Month>().Where(m => m.Accounting_ID == id).OrderBy(m => m.Date).ToList();
        }

        private protected static List<Money.Model.Cat> Cats(Money.Model.Month month)
        {
            return Table<Money.Model.Cat>().Where(c => c.Month_ID == month.ID).ToList();
        }

        // Toolbar Add on the budget list, then the capture page, as the user fills it in.
        protected static void CreateBudget(string name, DateTime start, DateTime end)
        {
            Tap("Add");
            WaitPage<Money.View.AccountingCapt>();
            Type("Name", name);
            Type("Currency", "CHF");
            Pick("Start date", start);
            Pick("End date", end);
            Tap("Button save");
            WaitPage<AccountingList>();
            WaitRows("Budget list", rows => rows.Any(row => row.StartsWith(name + " |")));
            // The expected count includes both ends: 2026-03-01 to 2026-05-01 gives 0 * 12 + 5 - 3
            // + 1 = 3. Days are ignored.
            var months = (end.Year - start.Year) * 12 + end.Month - start.Month + 1;
            Wait(() => Months(name).Count == months, "the months of " + name);
        }

        // Select the budget, then toolbar Edit.
        protected static void Prolong(string budget)
        {
            Select("Budget list", budget);
            Tap("Edit");
            // Only a budget other than the example reaches the update page.
            WaitPage<Money.View.AccountingUpd>();
        }

        // From the budget list: the budget's months, then the month's categories.
        protected static void OpenMonth(string budget, string month)
        {
            Open("Budget list", budget);
            WaitPage<Money.View.MonthList>();
            Open("Month list", month);
            WaitPage<Money.View.CatList>();
        }

        protected static void AddCategory(string name, string budget)
        {
            Tap("Add");
            WaitPage<Money.View.CatCapt>();
            Type("Name", name);
            Type("Budget", budget);
            Tap("Button save");
            // Returns once the category list is back, without waiting for the save's writes.
            WaitPage<Money.View.CatList>();
        }

        /// <summary>
        /// The PopAsync task is not awaited. Callers follow with WaitPage or Open, and those wait.
        /// </summary>
        protected static void Back() => Host.Invoke(() => Page.Navigation.PopAsync());
    }
}
