/*
 * Table row for one calendar month of an accounting. It holds the month's summed budget and
 * expenditures, their difference and a state colour. ID is assigned on insert, and Accounting_ID
 * links the row to its accounting.
 */
using System;
using SQLite;

namespace Money.Model
{
    class Month
    {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// Month number 1 to 12; Mon holds the matching name.
        /// </summary>
        public int intMon { get; set; }
        public string Mon { get; set; }
        public DateTime Date { get; set; }
        public decimal Month_Expenditures { get; set; }
        public decimal Month_Budget { get; set; }
        public decimal Month_Difference { get; set; }
        public string StateColor { get; set; }
        public int Accounting_ID { get; set; }
    }
}
