/*
 * Reads and writes categories of the month in Global.MonthID, then starts the total recalculation
 * and cross-month mirroring in the DataModel classes. Deletion runs entirely through the
 * recalculation step, which also removes the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Money.DataModel;
using Money.Model;

namespace Money.DataService
{
    class dsCat
    {
        public static System.Threading.Tasks.Task<List<Cat>> GetCatsByMonth()
        {
            return Global.DB.Table<Cat>().Where(i => i.Month_ID == Global.MonthID).OrderBy(i => i.Name).ToListAsync();
        }

        public static System.Threading.Tasks.Task<Cat> GetCatByName(string Name)
        {
            return Global.DB.Table<Cat>().Where(i => i.Name == Name && i.Month_ID == Global.MonthID).FirstOrDefaultAsync();
        }

        /// <summary>
        /// A zero ID marks a new cat. Updates recalculate only when Global.UpdateCatBudget is set,
        /// and rename other months only when Global.UpdateCatName is set, taking the old name from
        /// Global.preCatName. A new cat is inserted first so it has an ID, then its budget delta is
        /// applied and copies are added to the other months.
        /// </summary>
        public static async void Save(Cat cat)
        {
            if (cat.ID != 0)
            {
                if (Global.UpdateCatBudget == true)
                {
                    dmCalcValues.SetNewValues(cat);
                    dmCalcValues.UpdateCatResult(cat);
                }
                await Global.DB.UpdateAsync(cat);
                if (Global.UpdateCatName == true)
                {
                    dmCatToMonths.UpdCatInMonths(Global.preCatName, cat.Name, cat.Month_ID);
                }
            }
            else
            {
                await Global.DB.InsertAsync(cat);
                dmCalcValues.UpdateCatResult(cat);
                dmCatToMonths.InsCatInMonths(cat.Name, cat.Month_ID);
            }
        }

        public static void DeleteCat(Cat cat)
        {
            dmCalcValues.UpdateCatDelResult(cat);
        }

    }
}
