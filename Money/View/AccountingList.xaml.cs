/*
 * Shows the stored Accounting records in a Telerik list view and lets the user add, edit, chart,
 * open or delete them. Records are loaded from dsAccounting each time the page appears and on
 * pull-to-refresh. Actions on an existing record read it from lvAccounting.SelectedItem, or from a
 * row button's BindingContext. Data goes to the next page through its BindingContext or through
 * Global fields.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Money.View;
using Money.DateService;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms.Xaml;

namespace Money
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountingList : ContentPage
    {
        /// <summary>
        /// Local copy of the records bound to lvAccounting; delete edits it directly instead of
        /// reloading.
        /// </summary>
        List<Accounting> AList;

        public AccountingList()
        {

            InitializeComponent();

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            AList = await dsAccounting.GetAccountings();
            // List<T> raises no change events, so clearing ItemsSource before assigning the list
            // again makes the control rebind even when it is the same instance.
            lvAccounting.ItemsSource = null;
            lvAccounting.ItemsSource = AList;
            // When Global.ListChanged is true, a second reload runs and the flag is cleared, so it
            // runs once per change.
            if (Global.ListChanged)
            {
                lvAccounting_RefreshRequested(this, null);
                Global.ListChanged = false;
            }

        }

        async void lvAccounting_RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            AList = await dsAccounting.GetAccountings();
            lvAccounting.ItemsSource = null;
            lvAccounting.ItemsSource = AList;
            // Ends the pull-to-refresh state started by the control.
            lvAccounting.EndRefresh(false);
        }

        async void BNavigateDetail(object sender, EventArgs e)
        {

            // Each row's button is bound to that row's Accounting, so tapping it selects the row
            // before its values are copied into Global.
            lvAccounting.SelectedItem = (sender as Button).BindingContext;

            Global.AccountingID = (lvAccounting.SelectedItem as Accounting).ID;
            Global.Accounting_Name = (lvAccounting.SelectedItem as Accounting).Name;
            Global.Currency = (lvAccounting.SelectedItem as Accounting).Currency;

            await Navigation.PushAsync(new MonthList());

        }

        async void miChart_Clicked(object sender, EventArgs e)
        {
            if (lvAccounting.SelectedItem != null)
            {
                await Navigation.PushAsync(new ChartView() { BindingContext = (lvAccounting.SelectedItem as Accounting) });

            }
            else
            {

                await DisplayAlert("Selection", "Please select an item in the list", "Ok");
            }

        }

        async void ToolbarItem_InsertClicked(object sender, EventArgs e)
        {
            // Tells the pages that follow this is an insert; a new blank Accounting is bound to
            // the capture page.
            Global.AccUpd = false;
            await Navigation.PushAsync(new AccountingCapt() { BindingContext = new Accounting() });

        }

        public async void ToolbarItem_UpdateClicked(object sender, EventArgs e)
        {
            Global.AccUpd = true;
            if (lvAccounting.SelectedItem != null)
            {
                Accounting i = lvAccounting.SelectedItem as Accounting;
                await Navigation.PushAsync(new AccountingUpd() { BindingContext = i });

            }
            else
            {
                await DisplayAlert("Selection", "Please select an item in the list", "Ok");
            }


        }

        async void ToolbarItem_DeleteClicked(object sender, EventArgs e)
        {
            if (lvAccounting.SelectedItem != null)
            {
                bool answer = await DisplayAlert("Confirmation", "Do you really want to delete this budget?", "Ok", "Cancel");
                if (answer == false)
                {
                    return;
                }

                var actAccounting = lvAccounting.SelectedItem as Accounting;

                // Deletes from the data store first, then removes the same object from AList and
                // rebinds, avoiding a full reload.
                await dsAccounting.DeleteAccounting(actAccounting);
                lvAccounting.ItemsSource = null;
                AList.Remove(actAccounting);
                lvAccounting.ItemsSource = AList;

            }
            else
            {
                await DisplayAlert("Selection", "Please select an item in the list", "Ok");
            }


        }
    }
}
