/*
 * Captures a new accounting period's name, currency and start and end dates. OnAppearing resets
 * both date pickers to today, takes the Accounting object from the BindingContext and clears
 * Global.ListChanged. The save handler validates the input, fills that object, saves it through
 * dsAccounting.SaveAccounting, sets Global.ListChanged and closes the page. The cancel handler
 * only closes the page, so the flag stays false.
 */
using Money.DateService;
using System;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Money.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountingCapt : ContentPage
    {
        Accounting actAcc;
        public string[] arrMonth = new string[12];

        public AccountingCapt()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            req_datePickerStart.Date = DateTime.Today;
            req_datePickerEnd.Date = DateTime.Today;
            labelBudgetName.Focus();
            // The caller must set the BindingContext to an Accounting before the page appears,
            // because the save handler writes its fields into this object.
            actAcc = (Accounting)this.BindingContext;
            // Cleared here so the caller sees true only after a successful save.
            Global.ListChanged = false;
        }
        /// <summary>
        /// Fills indexes 0 to 11 with the month names, so a month number minus one selects its
        /// name.
        /// </summary>
        public void InitMonths()
        {
            arrMonth[0] = "January";
            arrMonth[1] = "February";
            arrMonth[2] = "March";
            arrMonth[3] = "April";
            arrMonth[4] = "May";
            arrMonth[5] = "June";
            arrMonth[6] = "July";
            arrMonth[7] = "August";
            arrMonth[8] = "September";
            arrMonth[9] = "October";
            arrMonth[10] = "November";
            arrMonth[11] = "December";
        }
        async void Button_Clicked(object sender, EventArgs e)
        {
            Boolean IsFailure = false;

            if (String.IsNullOrWhiteSpace(requiredName.Text))
            {
                labelBudgetName.TextColor = Color.Red;
                IsFailure = true;
            }
            if (String.IsNullOrWhiteSpace(requiredCurrency.Text))
            {
                labelCurrency.TextColor = Color.Red;
                IsFailure = true;
            }
            if (req_datePickerStart.Date == null)
            {
                labelStartDate.TextColor = Color.Red;
                IsFailure = true;
            }
            if (req_datePickerEnd.Date == null)
            {
                labelEndDate.TextColor = Color.Red;
                IsFailure = true;
            }
            // Every empty field is marked before this single alert, so the user sees all missing
            // inputs at once.
            if (IsFailure) { await DisplayAlert("Input", "Please enter the fields with red labels", "Ok"); return; }

            int BeginYear = req_datePickerStart.Date.Value.Year;
            int EndYear = req_datePickerEnd.Date.Value.Year;
            int BeginMonth = req_datePickerStart.Date.Value.Month;
            int EndMonth = req_datePickerEnd.Date.Value.Month;

            // The period may end in the same year or the next one. Within one year the end month
            // must be later, so May to May fails. Across years any months pass, so November to
            // February of the next year is accepted.
            if (BeginYear > EndYear) { 
                await DisplayAlert("Input", "The end year must be 1 higher than or equal to the start year", "Ok");
                return;
            }
            if (EndYear > BeginYear && EndYear - BeginYear > 1) {
                await DisplayAlert("Input", "The end year can only be plus 1 to the start year", "Ok");
                return;
            }
            if (BeginYear == EndYear && EndMonth <= BeginMonth ) {
                await DisplayAlert("Input", "The end month must be greater than the start month", "Ok");
                return;
            }

            InitMonths();

            actAcc.Name = requiredName.Text;
            actAcc.Currency = requiredCurrency.Text;
            actAcc.StartDate = req_datePickerStart.Date.Value;
            actAcc.EndDate = req_datePickerEnd.Date.Value;
            actAcc.BeginY = BeginYear;
            actAcc.EndY = EndYear;
            actAcc.BeginM = BeginMonth;
            actAcc.EndM = EndMonth;
            // DateTime.Month runs from 1 to 12, so month 3 maps to arrMonth[2], "March".
            actAcc.sBeginM = arrMonth[actAcc.BeginM-1];
            actAcc.sEndM = arrMonth[actAcc.EndM-1];

            // A new period starts with zero totals and the default state color.
            actAcc.Total_Expenditures = 0;
            actAcc.Total_Budget = 0;
            actAcc.Total_Difference = 0;
            actAcc.StateColor = "LightSeaGreen";

            dsAccounting.SaveAccounting(actAcc);

            // Set only after saving, so the caller knows to reload its list.
            Global.ListChanged = true;
            await Navigation.PopAsync();
        }
        async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
