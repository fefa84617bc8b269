/*
 * Runs whole jobs through the app's pages as a user would, and checks each outcome three ways: the
 * rows the lists show, the tables read straight from Global.DB, and the alerts Host took. Every
 * test begins where PhoneTest leaves it, on a fresh data folder that shows only the example
 * budget: EUR, 2026 January to December, a January budget of 100.00, one Food category in each
 * month and one Groceries booking of 25.50. Saves and list refreshes land after the tap that
 * starts them, so each check that follows a save goes through Wait or WaitRows rather than a
 * single read.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using System.Reflection;
using Money.DateService;
using Money.Model;
using Money.View;
using Telerik.XamarinForms.Chart;
using Xamarin.Forms;
using Xunit;

namespace Money.Tests
{
    // One test a job, each started as the program starts.
    public class JobTests : PhoneTest
    {
        [Fact]
        public void StartShowsTheExampleAndASecondStartKeepsTheData()
        {
            Assert.Equal("Budget Management List", Host.Invoke(() => Page.Title));
            // A row's text is its labels joined by " | ": the name, the currency, the From and
            // Until captions with their months, then three captions with the budget 100.00, the
            // expenses 25.50 and the result 74.50, which is 100.00 minus 25.50.
            Assert.Equal(new[] { "Example | EUR | From | 2026 January | Until | 2026 December | Budget | Expenses | Result | 100.00 | 25.50 | 74.50" },
                Rows("Budget list"));
            // The database file lies in the per-test folder that PhoneTest pointed the app's data
            // at.
            Assert.True(File.Exists(DbFile));

            CreateBudget("Trip", new DateTime(2026, 6, 1), new DateTime(2026, 8, 1));
            // A second start keeps the same XDG_DATA_HOME, so it opens the same database. Two
            // rows, with the example first, show that the example was not added again and that
            // Trip is still there.
            Activity.StartMainLauncher(Assembly.Load("Money.Droid"));
            WaitRows("Budget list", rows => rows.Count == 2 && rows[1].StartsWith("Trip | CHF | From | 2026 June | Until | 2026 August"));
        }

        [Fact]
        public void CreateMakesOneMonthPerMonthAcrossTheNewYear()
        {
            // Four months are expected: (2027 - 2026) * 12 + 2 - 11 + 1 = 4. The days of the two
            // dates play no part.
            CreateBudget("Winter", new DateTime(2026, 11, 20), new DateTime(2027, 2, 3));

            Assert.Equal(new[] { "2026 November", "2026 December", "2027 January", "2027 February" },
                Months("Winter").Select(m => m.Year + " " + m.Mon));
            // A new budget has no categories yet, so all three figures are 0.00.
            Assert.Contains("Winter | CHF | From | 2026 November | Until | 2027 February | Budget | Expenses | Result | 0.00 | 0.00 | 0.00",
                Rows("Budget list"));

            // Past the page's one-year check, the program's own save makes every month of a longer span.
            Host.Invoke(() => dsAccounting.SaveAccounting(new Accounting { Name = "Studies", BeginY = 2026, BeginM = 11, EndY = 2028, EndM = 2 }));
            // Waits for both the budget record and all of its months, because the save's writes
            // land later. 2026 November to 2028 February is 2 + 12 + 2 = 16 months.
            Wait(() => Table<Accounting>().Any(a => a.Name == "Studies") && Months("Studies").Count == 16, "the months of 2027");
            // Each month's Date is the first day of its month, so the expected dates are
            // 2026-11-01 plus 0 to 15 months.
            Assert.Equal(Enumerable.Range(0, 16).Select(k => new DateTime(2026, 11, 1).AddMonths(k)), Months("Studies").Select(m => m.Date));
        }

        [Fact]
        public void ProlongAddsMonthsWithTheStartMonthsCategories()
        {
            // Garden spans March to May, three months, with no categories yet.
            CreateBudget("Garden", new DateTime(2026, 3, 1), new DateTime(2026, 5, 1));
            OpenMonth("Garden", "March");
            AddCategory("Seeds", "30");
            // A category added in one month is expected in every month of its budget.
            Wait(() => Months("Garden").All(m => Cats(m).Any(c => c.Name == "Seeds")), "Seeds in every month");
            // Two steps back: from the category list to the month list, then to the budget list.
            Back();
            Back();
            // The example's months open last, as a user may have done before.
            Open("Budget list", "Example");
            WaitPage<MonthList>();
            Back();

            // Prolonging to July adds June and July, and the same save changes the currency to
            // EUR.
            Prolong("Garden");
            Type("Currency", "EUR");
            Pick("End date", new DateTime(2026, 7, 1));
            Tap("Button save");

            // Waits for the month count and for the fifth month's category together, so the checks
            // below read the finished writes.
            Wait(() => Months("Garden").Count == 5 && Cats(Months("Garden")[4]).Count == 1, "the new months");
            Assert.Equal(new[] { "June", "July" }, Months("Garden").Skip(3).Select(m => m.Mon));
            Assert.All(Months("Garden").Skip(3), m => Assert.Equal(new[] { "Seeds" }, Cats(m).Select(c => c.Name)));
            Assert.Equal("EUR", Budget("Garden").Currency);
            WaitRows("Budget list", rows => rows.Any(row => row.StartsWith("Garden | EUR | From | 2026 March | Until | 2026 July")));

            // Past the page's one-year check, the program's own prolong fills every year between.
            var garden = Budget("Garden");
            // Sets the new end on the record read from the database and hands it straight to
            // UpdateAccounting, with PreEndYear and PreEndMonth at 2026 and 7, the end Garden
            // reached above.
            garden.EndY = 2028;
            garden.EndM = 2;
            Host.Invoke(() =>
            {
                Global.PreEndYear = 2026;
                Global.PreEndMonth = 7;
                dsAccounting.UpdateAccounting(garden);
            });
            // March 2026 to February 2028 is 10 + 12 + 2 = 24 months, and each of them is expected
            // to hold Seeds alone.
            Wait(() => Months("Garden").Count == 24 && Cats(Months("Garden")[23]).Count == 1, "the months of 2027 and 2028");
            Assert.Equal(Enumerable.Range(0, 24).Select(k => new DateTime(2026, 3, 1).AddMonths(k)), Months("Garden").Select(m => m.Date));
            Assert.All(Months("Garden"), m => Assert.Equal("Seeds", Cats(m).Single().Name));
        }

        [Fact]
        public void DeleteTakesTheBudgetAway()
        {
            Select("Budget list", "Example");
            // PhoneTest leaves AlertAnswer false. Setting it true on the main thread answers the
            // confirmation with yes.
            Host.Invoke(() => Host.AlertAnswer = true);
            Tap("Delete");

            // Both the list and the table must end up empty, and the confirmation must be the only
            // alert.
            WaitRows("Budget list", rows => rows.Count == 0);
            Assert.Empty(Table<Accounting>());
            Assert.Equal(new[] { "Confirmation: Do you really want to delete this budget?" }, Alerts);
        }

        [Fact]
        public void ChartShowsBudgetAndExpensesAMonthAfterRefresh()
        {
            Select("Budget list", "Example");
            // miChart acts on the selected budget, here the example.
            Tap("miChart");
            WaitPage<ChartView>();
            // Waits for Global.ListMonthBudget to hold 12 entries, one for each month of the
            // example's year, before tapping Refresh.
            Wait(() => Global.ListMonthBudget?.Count == 12, "the month data");
            Tap("Refresh");

            // The two series are found by AutomationId or x:Name and read as MonthData, one item
            // per month.
            var budget = Host.Find<BarSeries>(Page, "Budget").ItemsSource.Cast<MonthData>().ToList();
            var expenses = Host.Find<BarSeries>(Page, "Expenditures").ItemsSource.Cast<MonthData>().ToList();
            Assert.Equal(12, budget.Count);
            // January carries the example's budget of 100 and December carries none. January's
            // expenses are the 25.50 booking.
            Assert.Equal(("2026 January", 100m), (budget[0].Month, budget[0].Value));
            Assert.Equal(("2026 December", 0m), (budget[11].Month, budget[11].Value));
            Assert.Equal(25.5m, expenses[0].Value);
            // These are the page's labels in tree order: captions, the first and last month, three
            // total captions, then expenses 25.50, budget 100.00 and result 74.50.
            Assert.Equal(new[] { "Start", "Until", "2026 January", "2026 December", "Total Expenses", "Total Budget", "Total Result", "25.50", "100.00", "74.50" },
                Host.Texts(Page));
            // The result 74.50 is expected in GreenYellow.
            Assert.Equal(Color.GreenYellow, Host.Find<Label>(Page, "labelResult").TextColor);
        }

        [Fact]
        public void MonthsShowInDateOrderWithTheirFigures()
        {
            Open("Budget list", "Example");
            WaitPage<MonthList>();

            // Waits for all 12 months. A row holds the month name, three captions, then the
            // budget, the expenses and the result.
            var rows = WaitRows("Month list", r => r.Count == 12);
            Assert.Equal("January | Budget | Expenses | Result | 100.00 | 25.50 | 74.50", rows[0]);
            // The months are expected in date order, January to December.
            Assert.Equal(new[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" },
                rows.Select(row => row.Split(" | ")[0]));
            // frameAccounting is a label that shows the budget's name and its currency.
            Assert.Equal("Example EUR", Host.Find<Label>(Page, "frameAccounting").Text);
        }

        [Fact]
        public void AddedCategoryGoesIntoEveryMonthAndOnlyItsBudgetIntoTheTotals()
        {
            // February's Food starts with a budget of 0, because the example has its 100 only in
            // January.
            OpenMonth("Example", "February");
            AddCategory("Rent", "50");
            // Rent is expected in all 12 months, yet the total grows by its 50 only once: 100 + 50
            // = 150. Misc is added only after this wait, so its save starts after Rent's writes.
            Wait(() => Table<Cat>().Count(c => c.Name == "Rent") == 12 && Budget("Example").Total_Budget == 150, "Rent in every month and the totals");
            AddCategory("Misc", "0");

            // A zero budget leaves every figure as it was.
            Wait(() => Table<Cat>().Count(c => c.Name == "Misc") == 12, "Misc in every month");
            Assert.Equal(50m, Months("Example")[1].Month_Budget);
            Assert.Equal(150m, Budget("Example").Total_Budget);
            // The total difference is the total budget less the expenses: 150 - 25.50 = 124.50.
            Assert.Equal(124.5m, Budget("Example").Total_Difference);
            // February's categories are expected in name order, Misc before Rent, even though Rent
            // was added first.
            WaitRows("Category list", rows => rows.SequenceEqual(new[]
            {
                "Food | Setted Budget | Expenses | Result | 0.00 | 0.00 | 0.00",
                "Misc | Setted Budget | Expenses | Result | 0.00 | 0.00 | 0.00",
                "Rent | Setted Budget | Expenses | Result | 50.00 | 0.00 | 50.00"
            }));
        }

        [Fact]
        public void EditedCategoryIsRenamedEverywhereAndItsBudgetMovesTheTotals()
        {
            // January's Food carries the budget of 100 and the 25.50 booking.
            OpenMonth("Example", "January");
            Select("Category list", "Food");
            Tap("Edit");
            WaitPage<CatCapt>();
            Type("Name", "Meals");
            Type("Budget", "80");
            Tap("Button save");

            // The rename reaches all 12 months, and no Food is left anywhere.
            Wait(() => Table<Cat>().Count(c => c.Name == "Meals") == 12, "Meals in every month");
            Assert.DoesNotContain(Table<Cat>(), c => c.Name == "Food");
            // The new budget of 80 replaces 100 in January and in the total. 80 - 25.50 = 54.50 is
            // then the difference at category, month and budget level.
            Wait(() => Months("Example")[0].Month_Budget == 80 && Budget("Example").Total_Budget == 80, "the totals");
            Assert.Equal(54.5m, Months("Example")[0].Month_Difference);
            Assert.Equal(54.5m, Budget("Example").Total_Difference);
            Assert.Equal(54.5m, Cats(Months("Example")[0]).Single().Cat_Difference);
        }

        [Fact]
        public void DeletedCategoryLeavesEveryMonthAndTheTotals()
        {
            OpenMonth("Example", "January");
            Select("Category list", "Food");
            // Deleting Food, January's only category, is answered yes.
            Host.Invoke(() => Host.AlertAnswer = true);
            Tap("Delete");

            WaitRows("Category list", rows => rows.Count == 0);
            // With every Food gone, its Groceries booking's 25.50 leaves the expenses too, so the
            // total budget and January's figures all drop to 0.
            Wait(() => !Table<Cat>().Any() && Budget("Example").Total_Budget == 0, "the category gone");
            Assert.Equal((0m, 0m, 0m), (Budget("Example").Total_Expenditures, Months("Example")[0].Month_Budget, Months("Example")[0].Month_Expenditures));
        }

        /// <summary>
        /// Opens January's Food bookings and waits for at least the Groceries row.
        /// </summary>
        static void OpenBookings()
        {
            OpenMonth("Example", "January");
            Open("Category list", "Food");
            WaitPage<EntryList>();
            WaitRows("Entry list", rows => rows.Count > 0);
        }

        /// <summary>
        /// Fills in the booking page and saves it. The date is parsed with the invariant culture
        /// that PhoneTest sets. This waits only for the list page, not for the figures.
        /// </summary>
        static void Book(string date, string description, string amount)
        {
            Pick("Date", DateTime.Parse(date));
            Type("Description", description);
            Type("Amount", amount);
            Tap("Button save");
            WaitPage<EntryList>();
        }

        /// <summary>
        /// Checks the expenses and the StateColor of January's Food, of January and of the example
        /// budget all at once. It is used inside Wait because all three change after the save.
        /// </summary>
        static bool Figures(decimal expenses, string colour)
        {
            var cat = Cats(Months("Example")[0]).Single();
            var month = Months("Example")[0];
            var budget = Budget("Example");
            return cat.Cat_Expenditures == expenses && month.Month_Expenditures == expenses && budget.Total_Expenditures == expenses
                && cat.StateColor == colour && month.StateColor == colour && budget.StateColor == colour;
        }

        [Fact]
        public void BookingIsAddedAndChangedInTheExpensesAndColours()
        {
            OpenBookings();
            Tap("Add");
            WaitPage<EntryCapt>();
            // 200 on top of 25.50 makes 225.50, which is over January's budget of 100 and is
            // expected to show Red at all three levels.
            Book("2026-01-20", "Party", "200");

            Wait(() => Figures(225.5m, "Red"), "225.50 and red");
            // The invariant culture shows the date as 01/20/2026, and the newer booking is
            // expected first.
            WaitRows("Entry list", rows => rows[0] == "01/20/2026 | Party | 200.00");

            Select("Entry list", "Party");
            Tap("Edit");
            WaitPage<EntryCapt>();
            // Changing 200 to 10 gives 35.50, under the budget, shown LightSeaGreen, and 100 -
            // 35.50 = 64.50 as the difference.
            Type("Amount", "10");
            Tap("Button save");
            Wait(() => Figures(35.5m, "LightSeaGreen"), "35.50 and green");
            Assert.Equal(64.5m, Budget("Example").Total_Difference);
        }

        [Fact]
        public void DeletedBookingLeavesTheExpenses()
        {
            OpenBookings();
            // Groceries is the only booking, and its deletion is answered yes.
            Select("Entry list", "Groceries");
            Host.Invoke(() => Host.AlertAnswer = true);
            Tap("Delete");

            WaitRows("Entry list", rows => rows.Count == 0);
            // With no expenses, the whole budget of 100 becomes the difference and the colour is
            // LightSeaGreen.
            Wait(() => Figures(0m, "LightSeaGreen") && !Table<Entry>().Any(), "no expenses");
            Assert.Equal(100m, Budget("Example").Total_Difference);
        }

        [Fact]
        public void SearchFiltersTheBookingsByDescriptionAndAnEmptySearchShowsAll()
        {
            OpenBookings();
            Tap("Add");
            WaitPage<EntryCapt>();
            Book("2026-01-21", "Bread", "5");
            // Bread joins Groceries as the second booking.
            WaitRows("Entry list", rows => rows.Count == 2);
            // Opened anew, the list has no refresh still to come after a save.
            Back();
            Open("Category list", "Food");
            WaitPage<EntryList>();
            WaitRows("Entry list", rows => rows.Count == 2);

            // The search matches descriptions without regard to case, so GROC finds Groceries. No
            // match shows an empty list without an alert, and an empty search shows both bookings
            // again.
            Type("Entry search descriptions", "GROC");
            Assert.Equal(new[] { "01/15/2026 | Groceries | 25.50" }, Rows("Entry list"));
            Type("Entry search descriptions", "cake");
            Assert.Empty(Rows("Entry list"));
            Type("Entry search descriptions", "");
            Assert.Equal(2, Rows("Entry list").Count);

            // A booking without a description makes a search report no result.
            Global.DB.InsertAsync(new Entry { Cat_ID = Global.CatID, Amount = 1 }).Wait();
            // Reopening the list makes it read the row put straight into Global.DB, which gives
            // three rows.
            Back();
            Open("Category list", "Food");
            WaitPage<EntryList>();
            WaitRows("Entry list", rows => rows.Count == 3);
            Type("Entry search descriptions", "GROC");
            // This alert is the only one, so the earlier searches raised none.
            Assert.Equal(new[] { "Input: No result" }, Alerts);
        }
    }
}
