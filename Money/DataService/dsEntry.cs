/*
 * Stores entries and, after each save or delete, rebuilds the expenditures of the category in
 * Global.CatID and passes the change on to its month and accounting.
 */
using System;
using System.Collections.Generic;
using Money.DataModel;

namespace Money.DataService
{
    static class dsEntry
    {
        /// <summary>
        /// Returns only the selected category's entries, newest Datum first.
        /// </summary>
        public static System.Threading.Tasks.Task<List<Entry>> GetEntriesByCat()
        {
            return Global.DB.Table<Entry>().Where(i => i.Cat_ID == Global.CatID).OrderByDescending(i => i.Datum).ToListAsync();
        }

        public static System.Threading.Tasks.Task<List<Entry>> GetEntries()
        {
            return Global.DB.Table<Entry>().ToListAsync();
        }

        public static async void SaveEntry(Entry entry)
        {
            if (entry.ID != 0)
            {
                await Global.DB.UpdateAsync(entry);
            }
            else
            {
                await Global.DB.InsertAsync(entry);
            }
            // Recalculation follows the write, so the entry sum already reflects this entry.
            dmCalcValues.UpdateEntryResult(entry);
        }

        public static async void DeleteEntry(Entry entry)
        {
            await Global.DB.DeleteAsync(entry);
            dmCalcValues.UpdateEntryResult(entry);
        }
    }
}
