/*
 * Starts the app on a navigation stack rooted at the accounting list, and prepares local storage
 * on start. On first run the bundled database is copied out, then an async SQLite connection is
 * opened, the four tables are ensured, and the connection is published through Global. Global
 * keeps static state that pages share: the current IDs and names, change flags, and lists of
 * categories and month data.
 */
using System;
using System.IO;
using System.Reflection;
using Telerik.XamarinForms.Common;
using SQLite;
using Xamarin.Forms;
using System.Collections.Generic;

namespace Money
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new AccountingList());
        }

        protected override void OnStart()
        {
            // The file lives in the per-app local data folder, so it survives restarts.
            string dbFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                         "DB.db");
            
            var assembly = typeof(App).GetTypeInfo().Assembly;
            var stream = assembly.GetManifestResourceStream("Money.DB.db");
            // Copy only on first run, so an existing file keeps its rows and is never replaced by
            // the bundled copy.
            if (!File.Exists(dbFilename))
              {
                using (var destStream = System.IO.File.Create(dbFilename))
                {
                    // Rewinds the resource before copying so the whole file is written.
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.CopyTo(destStream);
                    destStream.Close();
                }
              }
            // The second argument makes sqlite-net store DateTime values as ticks.
            var DB = new SQLiteAsyncConnection(dbFilename, true);

            // Each call creates its table if it is missing, and Wait blocks so every table exists
            // before Global.DB is set.
            DB.CreateTableAsync<Accounting>().Wait();
            DB.CreateTableAsync<Money.Model.Month>().Wait();
            DB.CreateTableAsync<Money.Model.Cat>().Wait();
            DB.CreateTableAsync<Entry>().Wait();
            
            // Global.DB stays null until OnStart reaches this line.
            Global.DB = DB;
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }

    public static class Global
    {
        public static SQLiteAsyncConnection DB;
        /// <summary>
        /// new int() is simply zero.
        /// </summary>
        public static int AccountingID = new int();
        public static int MonthID = new int();
        public static int CatID = new int();
        public static string Accounting_Name;
        public static string Year_Name;
        public static string Month_Name;
        public static string Cat_Name;
        public static string Currency;
        public static decimal SetBudgetChangeValue = 0;

        public static bool UpdateCatName = false;
        public static string preCatName;
        public static string newCatName;
        public static bool UpdateCatBudget = false;

        public static bool ListChanged = false;

        private static List<Money.Model.Cat> listProlongCats;
        internal static List<Money.Model.Cat> ListProlongCats { get => listProlongCats; set => listProlongCats = value; }

        private static List<Money.Model.MonthData> listMonthBudget;
        internal static List<Money.Model.MonthData> ListMonthBudget { get => listMonthBudget; set => listMonthBudget = value; }

        private static List<Money.Model.MonthData> listMonthExpenditures;
        internal static List<Money.Model.MonthData> ListMonthExpenditures { get => listMonthExpenditures; set => listMonthExpenditures = value; }

        private static List<Money.Model.MonthData> listMonthResult;
        internal static List<Money.Model.MonthData> ListMonthResult { get => listMonthResult; set => listMonthResult = value; }

        public static DateTime PreEndDate;
        public static int PreEndYear;
        public static int PreEndMonth;

        public static bool AccUpd = false;
    }
}
