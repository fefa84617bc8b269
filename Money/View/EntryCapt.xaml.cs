/*
 * Edits the Entry passed in as BindingContext. On appearing, a new entry (ID 0) gets today's date
 * and Global.ListChanged is cleared. Save validates the amount, copies the form fields and
 * Global.CatID onto the entry, stores it and sets ListChanged; Cancel leaves ListChanged false.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Input;

namespace Money.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryCapt : ContentPage
    {
        private Entry ActEntry;
        public EntryCapt()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // BindingContext must already be an Entry when the page appears, or this cast throws.
            this.ActEntry = (Entry)this.BindingContext;

            if (ActEntry.ID == 0)
				dDate.Date = System.DateTime.Today;

            Global.ListChanged = false;

            dDate.Focus();
        }

        void entryAmount_Focused(object sender, FocusEventArgs e)
        {
			// Clears the field only for a zero amount, so an existing amount stays editable.
			if(ActEntry.Amount == 0)
				entryAmount.Text = "";
        }

        async void bSave_Clicked(object sender, EventArgs e)
        {
			decimal amount;
			// Rejects text that fails to parse or parses to zero, e.g. "abc" or "0"; the next
			// branch rejects blank text.
			if (!string.IsNullOrWhiteSpace(entryAmount.Text) && (!decimal.TryParse(entryAmount.Text, out amount) || amount == 0))
			{
                labelAmount.TextColor = Color.Red;
				return;
			}
			else if (string.IsNullOrWhiteSpace(entryAmount.Text))
			{
                labelAmount.TextColor = Color.Red;
                return;
			}

            Entry SaveItem = (Entry)this.BindingContext;
            SaveItem.Datum = dDate.Date.Value;
            SaveItem.sDatum = dDate.Date.Value.ToShortDateString();

            if (!string.IsNullOrWhiteSpace(entryName.Text))
                SaveItem.Description = entryName.Text;
            else
                SaveItem.Description = "";
			
            // Parses the text again; both checks above ensure it is a nonzero decimal.
            SaveItem.Amount = Convert.ToDecimal(entryAmount.Text);
            SaveItem.Cat_ID = Global.CatID;

            DataService.dsEntry.SaveEntry(SaveItem);

            Global.ListChanged = true;

            await Navigation.PopAsync();
        }

        async void bCancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
