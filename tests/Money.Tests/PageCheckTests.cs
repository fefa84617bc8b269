/*
 * Tries each page's checks and refusals on their own. Each test checks which alerts come and in
 * what order, which labels turn red, and that a refusal or cancel leaves the tables as a fresh
 * start has them: one budget, 12 months, 12 categories and one booking. AlertAnswer stays false
 * from PhoneTest, so every confirmation here is answered no and nothing is deleted.
 */
using System;
using System.Linq;
using Money.Model;
using Money.View;
using Xamarin.Forms;
using Xunit;

namespace Money.Tests
{
    // The checks and error paths that the jobs rest on, a page at a time.
    public class PageCheckTests : PhoneTest
    {
        /// <summary>
        /// Reads, on the main thread, the colour the page gave the named label. Color.Red marks a
        /// field to fill in.
        /// </summary>
        static Color LabelColour(string name) => Host.Invoke(() => Host.Find<Label>(Page, name).TextColor);

        [Fact]
        public void BudgetListAsksForASelectionAndKeepsABudgetOnCancel()
        {
            // Edit, Delete and miChart with no budget selected each give the same selection alert.
            Tap("Edit");
            Tap("Delete");
            Tap("miChart");
            Select("Budget list", "Example");
            // After a selection, Delete asks for confirmation, which is answered no, so the row
            // and the record stay.
            Tap("Delete");

            Assert.Equal(new[]
            {
                "Selection: Please select an item in the list",
                "Selection: Please select an item in the list",
                "Selection: Please select an item in the list",
                "Confirmation: Do you really want to delete this budget?"
            }, Alerts);
            Assert.Single(Rows("Budget list"));
            Assert.Single(Table<Accounting>());
        }

        [Fact]
        public void BudgetCaptureRefusesEmptyFieldsAndBadSpansAndCancelSavesNothing()
        {
            Tap("Add");
            WaitPage<AccountingCapt>();
            // Saving an empty form turns the name and currency labels red and gives one alert.
            Tap("Button save");
            Assert.Equal((Color.Red, Color.Red), (LabelColour("labelBudgetName"), LabelColour("labelCurrency")));

            Type("Name", "Home");
            Type("Currency", "CHF");
            // Each save below is refused with its own alert: an end year before the start year, an
            // end year two after the start, and a start and end in the same month.
            Pick("Start date", new DateTime(2027, 1, 1));
            Pick("End date", new DateTime(2026, 12, 1));
            Tap("Button save");
            Pick("End date", new DateTime(2029, 1, 1));
            Tap("Button save");
            Pick("Start date", new DateTime(2026, 5, 1));
            Pick("End date", new DateTime(2026, 5, 31));
            Tap("Button save");
            Assert.Equal(new[]
            {
                "Input: Please enter the fields with red labels",
                "Input: The end year must be 1 higher than or equal to the start year",
                "Input: The end year can only be plus 1 to the start year",
                "Input: The end month must be greater than the start month"
            }, Alerts);

            // Cancel returns to the budget list with nothing written: the example is still alone,
            // with its 12 months.
            Tap("Button cancel");
            WaitPage<AccountingList>();
            Assert.Single(Table<Accounting>());
            Assert.Equal(12, Table<Month>().Count);
        }

        [Fact]
        public void ProlongRefusesTheExampleAnEarlierEndAndASpanOverAYear()
        {
            Select("Budget list", "Example");
            // The example can't be prolonged: the alert comes and the page stays on the budget
            // list.
            Tap("Edit");
            WaitPage<AccountingList>();
            Assert.Equal(new[] { "Prolong: This example can't be prolonged!" }, Alerts);

            CreateBudget("Garden", new DateTime(2026, 3, 1), new DateTime(2026, 5, 1));
            Prolong("Garden");
            // Garden ends in May, so an April end is refused, and 2028 January is refused as more
            // than a year after the 2026 start.
            Pick("End date", new DateTime(2026, 4, 1));
            Tap("Button save");
            Pick("End date", new DateTime(2028, 1, 1));
            Tap("Button save");
            // Clearing Title turns labelBudget red.
            Type("Title", "");
            Tap("Button save");
            Assert.Equal(Color.Red, LabelColour("labelBudget"));
            // Skip(1) drops the example's alert from above.
            Assert.Equal(new[]
            {
                "Input: The end date must be higher than the previous end date",
                "Input: The end year must be 1 higher than or equal to the start year",
                "Input: Please enter the fields with red labels"
            }, Alerts.Skip(1));

            // After cancel, Garden still has its three months and still ends in month 5.
            Tap("Button cancel");
            WaitPage<AccountingList>();
            Assert.Equal(3, Months("Garden").Count);
            Assert.Equal(5, Budget("Garden").EndM);
        }

        [Fact]
        public void ProlongAcrossTheNewYearAddsTheRestOfTheOldYearAndTheNewMonths()
        {
            CreateBudget("Garden", new DateTime(2026, 3, 1), new DateTime(2026, 5, 1));
            Prolong("Garden");
            // From 2026 March to May, a new end of 2027 February adds June to December of 2026 and
            // January and February of 2027: 3 + 7 + 2 = 12 months.
            Pick("End date", new DateTime(2027, 2, 1));
            Tap("Button save");

            Wait(() => Months("Garden").Count == 12, "the new months");
            Assert.Equal(new[] { "2026 June", "2026 July", "2026 August", "2026 September", "2026 October", "2026 November", "2026 December", "2027 January", "2027 February" },
                Months("Garden").Skip(3).Select(m => m.Year + " " + m.Mon));
        }

        [Fact]
        public void CategoryCaptureRefusesEmptyUnreadableNegativeAndDuplicateInput()
        {
            OpenMonth("Example", "January");
            Tap("Add");
            WaitPage<CatCapt>();
            // Name is left untouched and Budget is emptied, so both labels turn red.
            Type("Budget", "");
            Tap("Button save");
            Assert.Equal((Color.Red, Color.Red), (LabelColour("labelCat"), LabelColour("labelBudget")));

            Type("Name", "Rent");
            // An unreadable budget gets the same alert as an empty one, while -5 gets its own
            // alert.
            Type("Budget", "lots");
            Tap("Button save");
            Type("Budget", "-5");
            Tap("Button save");
            // Food already exists in January. The duplicate's alert comes after the others, so the
            // test waits for the fourth alert.
            Type("Name", "Food");
            Type("Budget", "10");
            Tap("Button save");
            Wait(() => Alerts.Count == 4, "the duplicate's alert");
            Assert.Equal(new[]
            {
                "Input: Please enter the fields with red labels",
                "Input: Please enter the fields with red labels",
                "Input: Budget must be greater than or equal 0",
                "Input: A category with the same name exists already, please change the name"
            }, Alerts);

            // Cancel leaves 12 categories and a total budget of 100.
            Tap("Button cancel");
            WaitPage<CatList>();
            Assert.Equal(12, Table<Cat>().Count);
            Assert.Equal(100m, Budget("Example").Total_Budget);
        }

        [Fact]
        public void CategoryAndBookingListsAskForASelectionAndKeepARowOnCancel()
        {
            OpenMonth("Example", "January");
            // With no selection, Edit and Delete give the selection alert on the category list and
            // then on the booking list. Each Delete after a selection asks, is answered no, and
            // keeps its row.
            Tap("Edit");
            Tap("Delete");
            Select("Category list", "Food");
            Tap("Delete");
            Open("Category list", "Food");
            WaitPage<EntryList>();
            Tap("Edit");
            Tap("Delete");
            Select("Entry list", "Groceries");
            Tap("Delete");

            Assert.Equal(new[]
            {
                "Selection: Please select an item in the list",
                "Selection: Please select an item in the list",
                "Attention: Do you really want to delete this category from every month with reverse expenses and budgets and delete all included bookings?",
                "Selection: Please select an item in the list",
                "Selection: Please select an item in the list",
                "Confirmation: Do you really want to delete this Entry?"
            }, Alerts);
            Assert.Single(Rows("Entry list"));
            Assert.Equal((12, 1), (Table<Cat>().Count, Table<Entry>().Count));
        }

        [Fact]
        public void BookingCaptureMarksAnEmptyOrZeroAmountAndCancelSavesNothing()
        {
            OpenMonth("Example", "January");
            Open("Category list", "Food");
            WaitPage<EntryList>();
            // Both an empty and a zero amount turn labelAmount red without an alert. The cancel
            // after each leaves the single Groceries booking and its 25.50.
            foreach (var amount in new[] { "", "0" })
            {
                Tap("Add");
                WaitPage<EntryCapt>();
                Type("Amount", amount);
                Tap("Button save");
                Assert.Equal(Color.Red, LabelColour("labelAmount"));
                Tap("Button cancel");
                WaitPage<EntryList>();
            }

            Assert.Single(Table<Entry>());
            Assert.Empty(Alerts);
            Assert.Equal(25.5m, Budget("Example").Total_Expenditures);
        }
    }
}
