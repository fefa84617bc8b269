/*
 * Recomputes budget figures along the chain Cat, Month, Accounting and stores each level through
 * Global.DB. At each level Difference is Budget minus Expenditures, and StateColor is Red when
 * that is negative, LightSeaGreen otherwise. Budget changes travel upward as the delta in
 * Global.SetBudgetChangeValue. Entry changes travel as the change between a category's stored and
 * recomputed expenditure sum. Removing a category subtracts its figures from every month of the
 * current accounting. Which rows are touched depends on Global.CatID, Global.MonthID and
 * Global.AccountingID as much as on the passed object.
 */
using System;
using System.Linq;
using Money.Model;
using Money.DataService;
using Xamarin.Forms;

namespace Money.DataModel
{
    static class dmCalcValues
    {
        /// <summary>
        /// Works only in memory on the passed Cat, and the caller stores it. Example: budget 100
        /// and expenditures 120 give difference -20 and Red; a difference of zero stays
        /// LightSeaGreen.
        /// </summary>
        public static void SetNewValues(Cat cat)
        {
            decimal DDif = cat.Cat_Budget - cat.Cat_Expenditures;
            cat.Cat_Difference = DDif;
            if (DDif >= 0)
            {
                cat.StateColor = "LightSeaGreen";
            }
            else if (DDif < 0)
            {
                cat.StateColor = "Red";
            }
        }

        /// <summary>
        /// Adds Global.SetBudgetChangeValue to the budget of the cat's month, then of that month's
        /// accounting, so the caller must set that global to the budget change first. Only
        /// cat.Month_ID is read from the cat. Example: a change of 50 on a month with budget 200
        /// and expenditures 230 gives budget 250, difference 20 and LightSeaGreen.
        /// </summary>
        public static async void UpdateCatResult(Cat cat)
        {

            //Übertrag Ergebnisse Cat auf Monatsobjekt
            Month ActCatMonth = await Global.DB.Table<Month>().Where(i => i.ID == cat.Month_ID).FirstOrDefaultAsync();
            ActCatMonth.Month_Budget += Global.SetBudgetChangeValue;
            decimal DDif = ActCatMonth.Month_Budget - ActCatMonth.Month_Expenditures;
            ActCatMonth.Month_Difference = DDif;
            if (DDif < 0)
            {
                ActCatMonth.StateColor = "Red";
            }
            else if (DDif >= 0)
            {
                ActCatMonth.StateColor = "LightSeaGreen";
            }
            await Global.DB.UpdateAsync(ActCatMonth);

            //Übertrag Monatsergebnisse auf Accountingobjekt
            Accounting ActAccountingMonth = await Global.DB.Table<Accounting>().Where(i => i.ID == ActCatMonth.Accounting_ID).FirstOrDefaultAsync();
            ActAccountingMonth.Total_Budget += Global.SetBudgetChangeValue;
            decimal DA = ActAccountingMonth.Total_Budget - ActAccountingMonth.Total_Expenditures;
            ActAccountingMonth.Total_Difference = DA;
            if (DA < 0)
            {
                ActAccountingMonth.StateColor = "Red";
            }
            else if (DA >= 0)
            {
                ActAccountingMonth.StateColor = "LightSeaGreen";
            }
            await Global.DB.UpdateAsync(ActAccountingMonth);
        }

        /// <summary>
        /// Removes a category by name from every month of the current accounting. Each month's
        /// budget and expenditures drop by that month's copy of the category, and the copy is
        /// deleted. The summed amounts are then applied once to the accounting. TotalBudget and
        /// TotalExpenses start at zero and are decremented, so adding them at the end subtracts.
        /// The lookup relies on each month holding a category of that name.
        /// </summary>
        public static async void UpdateCatDelResult(Cat cat)
        {

            //Übertrag Ergebnisse Cat auf Monatsobjekt
            var MonthList = await Global.DB.Table<Month>().Where(i =>
                          i.Accounting_ID == Global.AccountingID).OrderBy(i => i.Year).ThenBy(i => i.intMon).ToListAsync();
            decimal TotalBudget = new decimal();
            decimal TotalExpenses = new decimal();
            foreach (Month o in MonthList)
            {
                Money.Model.Cat ActCat = await Global.DB.Table<Money.Model.Cat>().Where(i => i.Month_ID == o.ID && i.Name == cat.Name).FirstOrDefaultAsync();
                TotalBudget -= ActCat.Cat_Budget;
                TotalExpenses -= ActCat.Cat_Expenditures;
                o.Month_Budget -= ActCat.Cat_Budget;
                o.Month_Expenditures -= ActCat.Cat_Expenditures;
                decimal DDif = o.Month_Budget - o.Month_Expenditures;
                o.Month_Difference = DDif;
                if (DDif >= 0)
                {
                    o.StateColor = "LightSeaGreen";
                }
                else if (DDif < 0)
                {
                    o.StateColor = "Red";
                }
                // The passed cat is among the rows deleted here, because its own month is in the
                // list.
                await Global.DB.DeleteAsync(ActCat);
                await Global.DB.UpdateAsync(o);
            }

            //Übertrag Monatsergebnisse auf Accountingobjekt
            Accounting AccountingMonth = await Global.DB.Table<Accounting>().Where(i => i.ID == Global.AccountingID).FirstOrDefaultAsync();
            AccountingMonth.Total_Budget += TotalBudget;
            AccountingMonth.Total_Expenditures += TotalExpenses;
            decimal DiffAccMon = AccountingMonth.Total_Budget - AccountingMonth.Total_Expenditures;
            AccountingMonth.Total_Difference = DiffAccMon;
            if (DiffAccMon >= 0)
            {
                AccountingMonth.StateColor = "LightSeaGreen";
            }
            else if (DiffAccMon < 0)
            {
                AccountingMonth.StateColor = "Red";
            }
            await Global.DB.UpdateAsync(AccountingMonth);
        }

        /// <summary>
        /// Sets the expenditures of category Global.CatID to the sum of its entries. Only the
        /// change in that sum goes up to month Global.MonthID and accounting Global.AccountingID.
        /// The entry argument is not read, so this also serves after a delete. Example: stored 80
        /// and entries now summing to 95 give PlusActCat 15, and month and accounting expenditures
        /// each rise by 15.
        /// </summary>
        public static async void UpdateEntryResult(Entry entry)
        {
            //Summe Ausgaben der GesamtdatenListe 
            
            var ActCatEntries = await Global.DB.Table<Entry>()
                          .Where(i => i.Cat_ID == Global.CatID).ToListAsync();

            // With no entries the sum is 0, so a category whose last entry was removed drops to
            // zero expenditures.
            decimal SumActCat = ActCatEntries.Sum(i => i.Amount);
            //Aktualisierung CAT_Entry
            Money.Model.Cat ActCat = await Global.DB.Table<Money.Model.Cat>().Where(i => i.ID == Global.CatID).FirstOrDefaultAsync();
            decimal PreActCat = ActCat.Cat_Expenditures;
            // The delta must be taken before Cat_Expenditures is overwritten on the next line;
            // taken afterwards it would be zero.
            decimal PlusActCat = SumActCat - PreActCat;
            ActCat.Cat_Expenditures = SumActCat;
            ActCat.Cat_Difference = ActCat.Cat_Budget - SumActCat;
            if (ActCat.Cat_Difference < 0)
            {
                ActCat.StateColor = "Red";
            }
            else if (ActCat.Cat_Difference >= 0)
            {
                ActCat.StateColor = "LightSeaGreen";
            }
            await Global.DB.UpdateAsync(ActCat);

            //Übertrag Kat. auf Monatsobjekt
            var ActMonth = await Global.DB.Table<Month>()
                          .Where(i => i.ID == Global.MonthID).FirstOrDefaultAsync();
            ActMonth.Month_Expenditures += PlusActCat;
            ActMonth.Month_Difference = ActMonth.Month_Budget - ActMonth.Month_Expenditures;

            if (ActMonth.Month_Difference < 0)
            {
                ActMonth.StateColor = "Red";
            }
            else if (ActMonth.Month_Difference >= 0)
            {
                ActMonth.StateColor = "LightSeaGreen";
            }
            await Global.DB.UpdateAsync(ActMonth);

            //Übertrag Monat auf Accounting
            var ActAccounting = await Global.DB.Table<Accounting>()
                          .Where(i => i.ID == Global.AccountingID).FirstOrDefaultAsync();
            ActAccounting.Total_Expenditures += PlusActCat;
            ActAccounting.Total_Difference = ActAccounting.Total_Budget - ActAccounting.Total_Expenditures;

            if (ActAccounting.Total_Difference < 0)
            {
                ActAccounting.StateColor = "Red";
            }
            else if (ActAccounting.Total_Difference >= 0)
            {
                ActAccounting.StateColor = "LightSeaGreen";
            }
            await Global.DB.UpdateAsync(ActAccounting);
        }

        
    }
    
}
