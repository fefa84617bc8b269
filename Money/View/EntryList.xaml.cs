/*
 * Shows the entries of the current category, loaded from DataService.dsEntry each time the page
 * appears and on pull-to-refresh. EList caches the last loaded list, and the search filter and
 * deletions work on that cached copy instead of reloading. Insert and edit open EntryCapt with an
 * Entry as its binding context. A true Global.ListChanged flag causes one extra reload when the
 * page reappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Money.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryList : ContentPage
    {
        /// <summary>
        /// Full list from the last load; search results are taken from it and never replace it.
        /// </summary>
        List<Entry> EList;
        public EntryList()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            EList = await DataService.dsEntry.GetEntriesByCat();
            // Clearing ItemsSource first makes the control receive a new value even when EList is
            // the same list object as before.
            lvEntry.ItemsSource = null;
            lvEntry.ItemsSource = EList;
            frameAccounting.Text = Global.Accounting_Name + " " + Global.Currency;
            frameYM.Text = Global.Year_Name + " " + Global.Month_Name;
            frameCat.Text = "Category " + Global.Cat_Name;
            // The flag is cleared after reloading, so later appearances skip the extra load until
            // it is set again.
            if (Global.ListChanged)
            {
                lvEntry_RefreshRequested(this, null);
                Global.ListChanged = false;
            }
        }

        private async void lvEntry_RefreshRequested(object sender, Telerik.XamarinForms.DataControls.ListView.PullToRefreshRequestedEventArgs e)
        {
            EList = await DataService.dsEntry.GetEntriesByCat();
            lvEntry.ItemsSource = null;
            lvEntry.ItemsSource = EList;
            lvEntry.EndRefresh(false);
        }

        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(searchBar.Text))
            {
                lvEntry.ItemsSource = null;
                lvEntry.ItemsSource = EList;
            }
            else
            {
                List<Entry> IL;
                try
                {
                    // Both sides are lowercased for a case-insensitive substring match, so the
                    // text "rent" matches "Monthly Rent". Any exception here shows a "No result"
                    // alert and leaves the list unchanged.
                    IL = EList.FindAll(i => i.Description.ToLower().Contains(searchBar.Text.ToLower()));
                }
                catch (Exception)
                {
                    DisplayAlert("Input", "No result", "Ok");
                    return;
                }
                if (IL.Count > 0)
                {
                    lvEntry.ItemsSource = null;
                    lvEntry.ItemsSource = IL;
                }
                else if (IL.Count == 0)
                {
                    lvEntry.ItemsSource = null;
                }
            }
        }

        private async void ToolbarItemIns_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new EntryCapt() { BindingContext = new Entry() });
        }

        private async void ToolbarItemUpd_Clicked(object sender, EventArgs e)
        {
            if (lvEntry.SelectedItem != null)
            {
                // The selected instance itself is bound, so changes made in EntryCapt apply to the
                // object shown here.
                await Navigation.PushAsync(new EntryCapt() { BindingContext = lvEntry.SelectedItem as Entry });
            }
            else
            {
                await DisplayAlert("Selection", "Please select an item in the list", "Ok");
            }
        }

        private async void ToolbarItemDel_Clicked(object sender, EventArgs e)
        {
            if (lvEntry.SelectedItem != null)
            {
                bool answer = await DisplayAlert("Confirmation", "Do you really want to delete this Entry?", "Ok", "Cancel");
                if (answer)
                {
                    Entry E = lvEntry.SelectedItem as Entry;
                    // The entry is removed from the cached list and the view right after the
                    // delete call, without reloading from the data service.
                    DataService.dsEntry.DeleteEntry(E);
                    EList.Remove(E);
                    lvEntry.ItemsSource = null;
                    lvEntry.ItemsSource = EList;
                } 
            }
            else
            {
                await DisplayAlert("Selection", "Please select an item in the list", "Ok");
            }
        }
    }
}
