/*
 * A SQLite table row for one accounting period: its name, expenditure, budget and difference
 * totals, a state color text, start and end dates, currency, and begin and end year and month kept
 * both as numbers and as month text. SQLite assigns ID on insert.
 */
using SQLite;
using System;

namespace Money
{
    class Accounting
    {
        [PrimaryKey, AutoIncrement]
        public Int32 ID { get; set; }
        public String Name { get; set; }
        public decimal Total_Expenditures { get; set; }
        public decimal Total_Budget { get; set; }
        public decimal Total_Difference { get; set; }
        public String StateColor { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        //Convenience aliases for help with formatting start/end dates
        public string StartYM { get { return string.Format("{0} {1}", BeginY.ToString(), sBeginM); } }
        /// <summary>
        /// Joins the year number and the month text with one space, as StartYM does.
        /// </summary>
        public string EndYM { get { return string.Format("{0} {1}", EndY.ToString(), sEndM); } }

        public Int32 BeginY { get; set; }
        public Int32 EndY { get; set; }
        public Int32 BeginM { get; set; }
        public String sBeginM { get; set; }
        public Int32 EndM { get; set; }
        public String sEndM { get; set; }
        public String Currency { get; set; }


    }
}
