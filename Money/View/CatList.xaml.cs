/*
 * Shows the categories returned by GetCatsByMonth, reloading them each time the page appears and
 * on pull-to-refresh, with Global's accounting, currency, year and month names in the header. The
 * toolbar opens CatCapt with a new or the selected category, or deletes the selected one. A row
 * button stores that category's ID and name in Global and opens EntryList.
 */
using Money.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Money.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatList : ContentPage
    {
        List<Cat> CList = new List<Cat>();

        public CatList()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            CList = await DataService.dsCat.GetCatsByMonth();
            // Clearing ItemsSource before assigning the list makes the list view rebuild its rows.
            lvCat.ItemsSource = null;
            lvCat.ItemsSource = CList;
            frameAccounting.Text = Global.Accounting_Name + " " + Global.Currency;
            frameYM.Text = Global.Year_Name + " " + Global.Month_Name;

           
            // When Global.ListChanged is set, reload once more through the refresh handler, which
            // ignores its event args, and reset the flag.
            if (Global.ListChanged)
            {
                lvCat_RefreshRequested(this, null);
                Global.ListChanged = false;
            }
        }

        private async void lvCat_RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            
            CList = await DataService.dsCat.GetCatsByMonth();
            lvCat.ItemsSource = null;
            lvCat.ItemsSource = CList;
            // Stops the pull-to-refresh indicator. This also runs when the handler is called
            // directly from OnAppearing.
            lvCat.EndRefresh(false);
        }

        async void BNavigateDetail(object sender, System.EventArgs e)
        {
            // The button's BindingContext is its row's Cat, so the row becomes selected and its ID
            // and name are passed to EntryList through Global.
            lvCat.SelectedItem = (sender as Button).BindingContext;
            Global.CatID = (lvCat.SelectedItem as Cat).ID;
            Global.Cat_Name = (lvCat.SelectedItem as Cat).Name;
            await Navigation.PushAsync(new View.EntryList());
        }

        async void ToolbarItem_InsertClicked(object sender, System.EventArgs e)
        {
            // On returning to this page, OnAppearing reloads the list as well.
            await Navigation.PushAsync(new View.CatCapt() { BindingContext = new Cat() });
            CList.Clear();
            CList = await DataService.dsCat.GetCatsByMonth();
            lvCat.ItemsSource = null;
            lvCat.ItemsSource = CList;
        }

        async void ToolbarItem_UpdateClicked(object sender, System.EventArgs e)
        {
            // CatCapt gets the selected Cat instance itself as its BindingContext, not a new Cat.
            if (lvCat.SelectedItem != null)
                await Navigation.PushAsync(new View.CatCapt() { BindingContext = lvCat.SelectedItem as Cat });
            else
                await DisplayAlert("Selection", "Please select an item in the list", "Ok");
        }

        async void ToolbarItem_DeleteClicked(object sender, System.EventArgs e)
        {
            if (lvCat.SelectedItem != null)
            {

                if (!await DisplayAlert("Attention", "Do you really want to delete this category from every month with reverse expenses and budgets and delete all included bookings?", "Ok", "Cancel"))
                    return;
                var actCat = lvCat.SelectedItem as Cat;
                DataService.dsCat.DeleteCat(actCat);
                CList.Remove(actCat);
                // After Remove, CList is still the same instance, so the null reset is needed for
                // the view to drop the deleted row.
                lvCat.ItemsSource = null;
                lvCat.ItemsSource = CList;
            }
            else
                await DisplayAlert("Selection", "Please select an item in the list", "Ok");
        }
    }
}
