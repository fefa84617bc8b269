using System;
using SQLite;

namespace Money
{
    class Entry
    {
        [PrimaryKey, AutoIncrement]
        public Int32 ID { get; set; }
        public string Name { get; set; }
        public DateTime Datum { get; set; }
        /// <summary>
        /// sDatum is a separate stored string; nothing here keeps it in step with Datum.
        /// </summary>
        public string sDatum { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        //Connecting with the budget list and using a unique ID to distinguish the categories
        public int Cat_ID { get; set; }
    }
}
