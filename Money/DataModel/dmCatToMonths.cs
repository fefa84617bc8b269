/*
 * Keeps one category of the same name in every month of the current accounting. An add, rename or
 * delete made in one month is mirrored to all other months of Global.AccountingID. Each method
 * skips the month where the change was made, because the caller handles that row. Categories are
 * matched across months by Name alone.
 */
using System;
using Money.Model;
using Money.DataService;

namespace Money.DataModel
{
    static class dmCatToMonths
    {
        /// <summary>
        /// New copies carry only the name, a LightSeaGreen state and default zero amounts.
        /// </summary>
        public static async void InsCatInMonths(string Name, int Month_ID)
        {
            var ListMonths = await Global.DB.Table<Month>().Where(i => i.Accounting_ID == Global.AccountingID && i.ID != Month_ID).ToListAsync();
            foreach (Month o in ListMonths)
            {
                Cat cat = new Cat();
                cat.Name = Name;
                cat.StateColor = "LightSeaGreen";
                cat.Month_ID = o.ID;
                await Global.DB.InsertAsync(cat);
            }
        }

        /// <summary>
        /// Each other month is expected to hold a category named preName; only the first match per
        /// month is renamed.
        /// </summary>
        public static async void UpdCatInMonths(string preName, string newName, int Month_ID)
        {
            var ListMonths = await Global.DB.Table<Month>().Where(i => i.Accounting_ID == Global.AccountingID && i.ID != Month_ID).ToListAsync();
            foreach (Month o in ListMonths)
            {
                //ListCats
                Cat act = await Global.DB.Table<Cat>().Where(i => i.Name == preName && i.Month_ID == o.ID).FirstOrDefaultAsync();
                act.Name = newName;
                await Global.DB.UpdateAsync(act);
            }
        }

        public static async void DelCatInMonths(Cat cat)
        {
            int ActMonth_ID = cat.Month_ID;
            string CatName = cat.Name;
            //ListMonths
            var ListMonths = await Global.DB.Table<Month>().Where(i => i.Accounting_ID == Global.AccountingID && i.ID != ActMonth_ID).ToListAsync();
            foreach (Month o in ListMonths)
            {
                //ListCats
                Cat act = await Global.DB.Table<Cat>().Where(i => i.Name == CatName && i.Month_ID == o.ID).FirstOrDefaultAsync();
                await Global.DB.DeleteAsync(act);
            }
        }


    }
}
