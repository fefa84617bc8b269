/*
 * Stores accountings and, on insert or update, creates the matching month rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Money.DataModel;

namespace Money.DateService
{
    static class dsAccounting
    {
        public static System.Threading.Tasks.Task<List<Accounting>> GetAccountings()
        {
            return Global.DB.Table<Accounting>().OrderBy(i => i.ID).ToListAsync();
        }

        /// <summary>
        /// The insert fills accounting.ID, which is copied to Global.AccountingID before SaveAllYM
        /// runs, because the months it creates are linked through that global.
        /// </summary>
        public static async void SaveAccounting(Accounting accounting)
        {
            await Global.DB.InsertAsync(accounting);
            Global.AccountingID = accounting.ID;
            dmAccountToYM.SaveAllYM(accounting);
        }

        /// <summary>
        /// ProlongAllYM reads the previous end from Global.PreEndYear and Global.PreEndMonth, so
        /// those must be set before this update.
        /// </summary>
        public static async void UpdateAccounting(Accounting accounting)
        {
            await Global.DB.UpdateAsync(accounting);
            dmAccountToYM.ProlongAllYM(accounting);
        }

        public static System.Threading.Tasks.Task<int> DeleteAccounting(Accounting accounting)
        {
            return Global.DB.DeleteAsync(accounting);
        }
    }
}
