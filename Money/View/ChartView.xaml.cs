/*
 * Reads the Accounting bound to the page, stores its ID in shared Global state, colors a result
 * label by the sign of Total_Difference, then has dsMonth fill monthly lists and binds them to the
 * Budget and Expenditures series. The ID is stored before SetMonthDatas runs, and the Global lists
 * are read only after it.
 */
using Money.DataService;
using System;
using Telerik.XamarinForms.Chart;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Money.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartView : ContentPage
    {
        public ChartView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The binding context must be an Accounting before the page appears; another type
            // fails at the cast, and null fails at m.ID.
            var m = (Accounting)this.BindingContext;
            Global.AccountingID = m.ID;

            // Zero counts as non-negative and gets GreenYellow; -0.5 would give Orange.
            if (m.Total_Difference >= 0)
            {
                labelResult.TextColor = Color.GreenYellow;
            }
            else
            {
                labelResult.TextColor = Color.Orange;
            }

            dsMonth.SetMonthDatas();
            Budget.ItemsSource = Global.ListMonthBudget;
            Expenditures.ItemsSource = Global.ListMonthExpenditures;
        }

        /// <summary>
        /// Repeats the OnAppearing steps so the charts reload without leaving the page.
        /// </summary>
        private void Refresh_Clicked(object sender, EventArgs e)
        {
            var m = (Accounting)this.BindingContext;
            Global.AccountingID = m.ID;

            if (m.Total_Difference >= 0)
            {
                labelResult.TextColor = Color.GreenYellow;
            }
            else
            {
                labelResult.TextColor = Color.Orange;
            }

            dsMonth.SetMonthDatas();
            Budget.ItemsSource = Global.ListMonthBudget;
            Expenditures.ItemsSource = Global.ListMonthExpenditures;
        }
    }
}
