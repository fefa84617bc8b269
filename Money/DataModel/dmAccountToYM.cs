/*
 * Creates the Month rows that span an accounting period, one per calendar month, each starting
 * with zero budget, expenditures and difference and a LightSeaGreen state colour. SaveAllYM fills
 * the whole range from BeginY/BeginM to EndY/EndM of a newly stored accounting. ProlongAllYM adds
 * only the months after the previous end held in Global.PreEndYear and Global.PreEndMonth, and
 * copies each category in Global.ListProlongCats into every added month. Both call InitMonths
 * first, so the shared month-name table is filled before it is indexed. Rows are inserted one at a
 * time, each awaited before the next.
 */
using System;
using Money.Model;
using Money.DataService;

namespace Money.DataModel
{
    static class dmAccountToYM
    {

        /// <summary>
        /// Month names indexed by month number minus one. Both builders share it, and InitMonths
        /// rebuilds it on each call.
        /// </summary>
        public static string[] arrMonth;
        /// <summary>
        /// Refills arrMonth with twelve English names, so index 0 is January and index 11 is
        /// December. Callers must run this before reading arrMonth.
        /// </summary>
        public static void InitMonths()
        {
            arrMonth = new string[12];
            arrMonth[0] = "January";
            arrMonth[1] = "February";
            arrMonth[2] = "March";
            arrMonth[3] = "April";
            arrMonth[4] = "May";
            arrMonth[5] = "June";
            arrMonth[6] = "July";
            arrMonth[7] = "August";
            arrMonth[8] = "September";
            arrMonth[9] = "October";
            arrMonth[10] = "November";
            arrMonth[11] = "December";
        }

        /// <summary>
        /// Inserts one Month for each month of the accounting's range, inclusive at both ends. Each
        /// row is linked to Global.AccountingID, not to accounting.ID, so that global must already
        /// point at this accounting. Being async void, callers cannot await it, and the inserts
        /// continue after it returns. Example: begin year Y month 11 and end year Y+1 month 2 give
        /// November and December of Y, then January and February of Y+1.
        /// </summary>
        public static async void SaveAllYM(Accounting accounting)
        {
            InitMonths();
            int StartYear = accounting.BeginY;
            int EndYear = accounting.EndY;
            int StartMonth = accounting.BeginM;
            int EndMonth = accounting.EndM;

            
            // Same-year range covers StartMonth through EndMonth. If EndMonth is below StartMonth,
            // the loop runs zero times.
            if (EndYear == StartYear)
            {
                for (int i = StartMonth; i < EndMonth+1; i++)
                {
                    Month m = new Model.Month();
                    m.Year = StartYear;
                    m.intMon = i;
                    // i is 1-based, so i-1 maps month 1 to arrMonth[0]. The row's Date is the
                    // first day of that month.
                    m.Mon = arrMonth[i-1];
                    m.Date = new DateTime(StartYear,i,1);
                    m.StateColor = "LightSeaGreen";
                    m.Month_Expenditures = 0;
                    m.Month_Budget = 0;
                    m.Month_Difference = 0;
                    m.Accounting_ID = Global.AccountingID;
                    await Global.DB.InsertAsync(m);

                }
            }
            else if(EndYear > StartYear)
            {
                // Multi-year range starts with the rest of the start year, StartMonth through
                // December. When EndYear is below StartYear, neither branch runs and nothing is
                // inserted.
                for (int i = StartMonth; i < 13; i++)
                {
                    Month m = new Model.Month();
                    m.Year = StartYear;
                    m.intMon = i;
                    m.Mon = arrMonth[i-1];
                    m.Date = new DateTime(StartYear, i, 1);
                    m.StateColor = "LightSeaGreen";
                    m.Month_Expenditures = 0;
                    m.Month_Budget = 0;
                    m.Month_Difference = 0;
                    m.Accounting_ID = Global.AccountingID;
                    await Global.DB.InsertAsync(m);
                }
                // Every later year up to EndYear follows. Full years run January to December, and
                // the final year stops at EndMonth through the conditional upper bound.
                for (int y = StartYear + 1; y < EndYear + 1; y++)
                {
                    for (int j = 1; j < (y == EndYear ? EndMonth + 1 : 13); j++)
                    {
                        Month m = new Model.Month();
                        m.Year = y;
                        m.intMon = j;
                        m.Mon = arrMonth[j-1];
                        m.Date = new DateTime(y, j, 1);
                        m.StateColor = "LightSeaGreen";
                        m.Month_Expenditures = 0;
                        m.Month_Budget = 0;
                        m.Month_Difference = 0;
                        m.Accounting_ID = Global.AccountingID;
                        await Global.DB.InsertAsync(m);
                    }
                }

            }
           
        }

        /// <summary>
        /// Extends an existing accounting whose end has moved later. Months strictly after the
        /// previous end (Global.PreEndYear/PreEndMonth) up to the new end (accounting.EndY/EndM)
        /// are inserted under accounting.ID. Example: previous end Y month 12 and new end Y+1 month
        /// 2. The first loop starts at 13 and adds nothing, then January and February of Y+1 are
        /// added.
        /// </summary>
        public static async void ProlongAllYM(Accounting accounting)
        {
            InitMonths();
            int PreEndYear = Global.PreEndYear;
            int PreEndMonth = Global.PreEndMonth;
            int ActEndYear = accounting.EndY;
            int ActEndMonth = accounting.EndM;


            // Same year: only months after PreEndMonth are added. If the new end is not later,
            // nothing is added; if the previous end year is after the new one, no branch runs.
            if (PreEndYear == ActEndYear)
            {
                for (int i = PreEndMonth+1; i < ActEndMonth + 1; i++)
                {
                    Month Mon = new Model.Month();
                    Mon.Year = ActEndYear;
                    Mon.intMon = i;
                    Mon.Mon = arrMonth[i - 1];
                    Mon.Date = new DateTime(ActEndYear, i, 1);
                    Mon.StateColor = "LightSeaGreen";
                    Mon.Month_Expenditures = 0;
                    Mon.Month_Budget = 0;
                    Mon.Month_Difference = 0;
                    Mon.Accounting_ID = accounting.ID;
                    // Mon.ID is read right after this insert. This relies on sqlite-net filling
                    // the auto-increment key into the object, so each copied Cat points at the new
                    // month.
                    await Global.DB.InsertAsync(Mon);
                    //Add Cats
                    foreach (Money.Model.Cat o in Global.ListProlongCats)
                    {
                        // Only the category Name is copied. Budget, expenditures and difference
                        // start at their defaults, and no StateColor is set.
                        Money.Model.Cat cat = new Money.Model.Cat();
                        cat.Name = o.Name;
                        cat.Month_ID = Mon.ID;
                        await Global.DB.InsertAsync(cat);
                    }
                }
            }
            else if (PreEndYear < ActEndYear)
            {
                for (int i = PreEndMonth + 1; i < 13; i++)
                {
                    Month Mon = new Model.Month();
                    Mon.Year = PreEndYear;
                    Mon.intMon = i;
                    Mon.Mon = arrMonth[i - 1];
                    Mon.Date = new DateTime(PreEndYear, i, 1);
                    Mon.StateColor = "LightSeaGreen";
                    Mon.Month_Expenditures = 0;
                    Mon.Month_Budget = 0;
                    Mon.Month_Difference = 0;
                    Mon.Accounting_ID = accounting.ID;
                    await Global.DB.InsertAsync(Mon);
                    //Add Cats
                    foreach (Money.Model.Cat o in Global.ListProlongCats)
                    {
                        Money.Model.Cat cat = new Money.Model.Cat();
                        cat.Name = o.Name;
                        cat.Month_ID = Mon.ID;
                        await Global.DB.InsertAsync(cat);
                    }
                }
                // Covers the years after PreEndYear: full years January to December, and the new
                // end year up to ActEndMonth. Each month gets its own copy of the prolonged
                // categories.
                for (int y = PreEndYear + 1; y < ActEndYear + 1; y++)
                {
                    for (int i = 1; i < (y == ActEndYear ? ActEndMonth + 1 : 13); i++)
                    {
                        Month Mon = new Model.Month();
                        Mon.Year = y;
                        Mon.intMon = i;
                        Mon.Mon = arrMonth[i - 1];
                        Mon.Date = new DateTime(y, i, 1);
                        Mon.StateColor = "LightSeaGreen";
                        Mon.Month_Expenditures = 0;
                        Mon.Month_Budget = 0;
                        Mon.Month_Difference = 0;
                        Mon.Accounting_ID = accounting.ID;
                        await Global.DB.InsertAsync(Mon);
                        //Add Cats
                        foreach (Money.Model.Cat o in Global.ListProlongCats)
                        {
                            Money.Model.Cat cat = new Money.Model.Cat();
                            cat.Name = o.Name;
                            cat.Month_ID = Mon.ID;
                            await Global.DB.InsertAsync(cat);
                        }
                    }
                }
            }
        }

    }
}
