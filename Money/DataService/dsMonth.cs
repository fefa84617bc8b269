/*
 * Queries and stores Month rows of the current accounting and builds the lists
 * Global.ListMonthBudget and Global.ListMonthExpenditures. Months are ordered by Year, then
 * intMon, so both lists run chronologically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Money.Model;

namespace Money.DataService
{
    static class dsMonth
    {
        public static System.Threading.Tasks.Task<List<Month>> GetMonths()
        {
            return Global.DB.Table<Month>().Where(i => i.Accounting_ID == Global.AccountingID).OrderBy(i => i.Year).ThenBy(i => i.intMon).ToListAsync();
        }

        /// <summary>
        /// Both lists are replaced, not appended to, and are filled in step, so index k in each
        /// refers to the same month. Each label is the year, a space and the month name.
        /// </summary>
        public static async void SetMonthDatas()
        {
            var ListMonths = await Global.DB.Table<Month>().Where(i => i.Accounting_ID == Global.AccountingID).OrderBy(i => i.Year).ThenBy(i => i.intMon).ToListAsync();
            Global.ListMonthBudget = new List<MonthData>();
            Global.ListMonthExpenditures = new List<MonthData>();
            foreach (Month o in ListMonths)
            {
                MonthData Bd = new MonthData();
                MonthData Ex = new MonthData();
                Bd.Month = o.Year.ToString() + " " + o.Mon;
                Bd.Value = o.Month_Budget;
                Ex.Month = o.Year.ToString() + " " + o.Mon;
                Ex.Value = o.Month_Expenditures;
                Global.ListMonthBudget.Add(Bd);
                Global.ListMonthExpenditures.Add(Ex);
            }
        }

        /// <summary>
        /// A zero ID means the row is not stored yet, so it is inserted; otherwise the existing row
        /// is updated. The returned task carries the affected row count.
        /// </summary>
        public static System.Threading.Tasks.Task<int> SaveMonth(Month month)
        {
            if (month.ID != 0)
            {
                return Global.DB.UpdateAsync(month);
            }
            else
            {
                return Global.DB.InsertAsync(month);
            }
        }

        public static System.Threading.Tasks.Task<int> DeleteMonth(Month month)
        {
            return Global.DB.DeleteAsync(month);
        }

    }
}
