/*
 * Lets the user extend an accounting's end date and rename it, then writes the change back through
 * dsAccounting. OnAppearing takes the Accounting from the BindingContext and records its ID and
 * the picker's current end date in Global. Button_Clicked compares the new date with that recorded
 * date, copies the start month's Cat rows into Global.ListProlongCats, and updates the record. It
 * then sets Global.ListChanged so the previous page can tell that a save happened.
 */
using Money.DataModel;
using Money.DateService;
using Money.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Money.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountingUpd : ContentPage
	{
        private Accounting actAcc;
        private int ActStartYear;

        public AccountingUpd()
		{
			InitializeComponent ();
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The page expects an Accounting as its BindingContext before it appears; the cast
            // throws on any other type.
            actAcc = (Accounting)this.BindingContext;
            Global.AccountingID = actAcc.ID;

            if (actAcc.ID == 1)
            {
                await this.DisplayAlert("Prolong", "This example can't be prolonged!", "Ok");
                await Navigation.PopAsync();
            }

            ActStartYear = actAcc.BeginY;
                        
            // The end date is captured before any edit, so the save handler can require a later
            // date.
            Global.PreEndDate = req_datePickerEnd.Date.Value;
            Global.PreEndYear = req_datePickerEnd.Date.Value.Year;
            Global.PreEndMonth = req_datePickerEnd.Date.Value.Month;

            Global.ListChanged = false;

            labelBudget.Focus();
        }

        async void Button_Clicked(object sender, System.EventArgs e)
        {
            bool m = false;

            if (string.IsNullOrWhiteSpace(requiredName.Text))
            {
                labelBudget.TextColor = Color.Red;
                m = true;
            }

            if (string.IsNullOrWhiteSpace(labelCurrency.Text))
            {
                labelCurrency.TextColor = Color.Red;
                m = true;
            }

            if (!req_datePickerEnd.Date.HasValue)
            {
                labelEndDate.TextColor = Color.Red;
                m = true;
            }

            if (m)
            {
                await this.DisplayAlert("Input", "Please enter the fields with red labels", "Ok");
                return;
            }

            // Equal dates fail too, so the end must actually move forward.
            if (req_datePickerEnd.Date.Value <= Global.PreEndDate)
            {
                await this.DisplayAlert("Input", "The end date must be higher than the previous end date", "Ok");
                return;
            }

            // For example, a start year of 2020 allows an end year of 2021, but 2022 gives a
            // difference of 2 and is rejected.
            if ((req_datePickerEnd.Date.Value.Year - ActStartYear) > 1)
            {
                await this.DisplayAlert("Input", "The end year must be 1 higher than or equal to the start year", "Ok");
                return;
            }

            // The month is matched on the start picker's month and year within this accounting.
            Month Start = await Global.DB.Table<Month>().Where(i => i.Accounting_ID == Global.AccountingID && i.intMon == req_datePickerStart.Date.Value.Month && i.Year == req_datePickerStart.Date.Value.Year).FirstOrDefaultAsync();
            Global.ListProlongCats = await Global.DB.Table<Cat>().Where(k => k.Month_ID == Start.ID).ToListAsync();

            actAcc.Name = requiredName.Text;
            actAcc.EndY = req_datePickerEnd.Date.Value.Year;
            actAcc.EndM = req_datePickerEnd.Date.Value.Month;
            dmAccountToYM.InitMonths();
            // InitMonths fills arrMonth first, and EndM (1–12) minus one gives its zero-based
            // index.
            actAcc.sEndM = dmAccountToYM.arrMonth[actAcc.EndM - 1];
            actAcc.EndDate = req_datePickerEnd.Date.Value;

            dsAccounting.UpdateAccounting(actAcc);

            Global.ListChanged = true;

            await Navigation.PopAsync();
        }

        async void Button_Clicked_1(object sender, System.EventArgs e)
        {
            // Leaves the page without saving, so ListChanged stays false.
            await Navigation.PopAsync();
        }
    }
}
