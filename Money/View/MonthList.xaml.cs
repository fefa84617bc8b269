/*
 * Shows the months from DataService.dsMonth in the list lvMonth, reloading them each time the page
 * appears and on pull-to-refresh. A row's button copies that month's ID, year and name into Global
 * before opening CatList.
 */
using System;
using System.Collections.Generic;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Money.Model;

namespace Money.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonthList : ContentPage
    {
        List<Month> MList;

        public MonthList()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            frameAccounting.Text = Global.Accounting_Name + " " + Global.Currency;
            MList = await DataService.dsMonth.GetMonths();
            // Clearing ItemsSource first makes the list drop its old items before the fresh list
            // is bound.
            lvMonth.ItemsSource = null;
            lvMonth.ItemsSource = MList;
        }

        async void lvMonth_RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            MList = await DataService.dsMonth.GetMonths();
            lvMonth.ItemsSource = null;
            lvMonth.ItemsSource = MList;
            // Stops the pull-to-refresh indicator, which otherwise stays visible.
            lvMonth.EndRefresh(false);
        }

        async void BNavigateDetail(object sender, EventArgs e)
        {
            // The button's BindingContext is its row's Month, so that month becomes the selection
            // the next lines read from.
            lvMonth.SelectedItem = (sender as Button).BindingContext;
            Global.MonthID = (lvMonth.SelectedItem as Month).ID;
            Global.Year_Name = (lvMonth.SelectedItem as Month).Year.ToString();
            Global.Month_Name = (lvMonth.SelectedItem as Month).Mon;
            await Navigation.PushAsync(new CatList());
        }
    }
}
