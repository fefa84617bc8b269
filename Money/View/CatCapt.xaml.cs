/*
 * Creates or edits a Cat record received through BindingContext. On appearing it keeps the
 * record's original name and budget. On save it validates the two entries and, for new records
 * only, rejects a name already used in Global.MonthID. It then sets Global flags for a changed
 * name or budget, plus the budget difference, writes the Cat through dsCat.Save, sets
 * Global.ListChanged and closes the page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Money.Model;
using Money.DataService;

namespace Money.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CatCapt : ContentPage
    {
        Cat oCat;
        /// <summary>
        /// Original name and budget, compared at save time to decide which Global change flags to
        /// set.
        /// </summary>
        string preName;
        decimal preBudget;

        public CatCapt()
        {
            InitializeComponent();

            // Resetting here keeps flags from an earlier edit from carrying over when nothing
            // changes.
            Global.UpdateCatName = false;
            Global.UpdateCatBudget = false;
            Global.SetBudgetChangeValue = 0;
            entryName.Focus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // BindingContext must already hold a Cat, or the reads below fail.
            oCat = (Cat)BindingContext;
            preName = oCat.Name;
            Global.preCatName = preName;
            preBudget = oCat.Cat_Budget;
            Global.ListChanged = false;
        }

        // remove 0 on focus
        void entryBudget_Focused(object sender, FocusEventArgs e)
        {
            // Checks the stored budget, not the entry text, so only a record saved with a zero
            // budget gets cleared.
            if (oCat.Cat_Budget == 0.00M)
            {
                entryBudget.Text = "";
            }
        }

        // validate and save the category
        async void bSave_Clicked(object sender, System.EventArgs e)
        {
            bool m = false; // some fields are missing

            if (String.IsNullOrWhiteSpace(entryName.Text))
            {
                labelCat.TextColor = Color.Red;
                m = true;
            }

            if (String.IsNullOrWhiteSpace(entryBudget.Text))
            {
                labelBudget.TextColor = Color.Red;
                m = true;
            }

            // Both checks run before returning so every empty field turns red at once.
            if (m) // some fields are missing
            {
                await DisplayAlert("Input", "Please enter the fields with red labels", "Ok");
                return;
            }

            decimal cBudget;
            if (!decimal.TryParse(entryBudget.Text, out cBudget))
            {
                labelBudget.TextColor = Color.Red;
                await DisplayAlert("Input", "Please enter the fields with red labels", "Ok");
                return;
            }
            // Zero is accepted; only negative budgets are refused.
            if (cBudget < 0.00M)
            {
                labelBudget.TextColor = Color.Red;
                await DisplayAlert("Input", "Budget must be greater than or equal 0", "Ok");
                return;
            }

            // ID 0 marks a new record; renaming an existing one skips this duplicate check.
            if (oCat.ID == 0) // store
            {
                var check = await Global.DB.Table<Cat>().Where(i => i.Month_ID == Global.MonthID && i.Name == entryName.Text).FirstOrDefaultAsync();
                if (check != null) // name already exist
                {
                    await DisplayAlert("Input", "A category with the same name exists already, please change the name", "Ok");
                    return;
                }
            }

            string name = entryName.Text;
            if (name != preName)
            {
                Global.UpdateCatName = true;
            }

            if (cBudget != preBudget) // budget value changed 
            {
                Global.UpdateCatBudget = true;
                // A budget raised from 100 to 150 stores 50; lowered to 80 it stores -20.
                Global.SetBudgetChangeValue = cBudget - preBudget;
            }

            oCat.Name = name;
            oCat.Cat_Budget = cBudget;
            if (oCat.ID == 0) // store and not update
            {
                // A new record starts with the whole budget as its difference; edits keep the
                // existing value.
                oCat.Cat_Difference = cBudget;
            }
            oCat.StateColor = "Green";  // category color in the list form
            oCat.Month_ID = Global.MonthID;

            dsCat.Save(oCat);

            Global.ListChanged = true;

            await Navigation.PopAsync();
        }

        async void bCancel_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
