/*
 * Table row for one budget category within one month, linked through Month_ID. SQLite assigns ID
 * on insert.
 */
using SQLite;

namespace Money.Model
{
    class Cat
    {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }
        public string Name { get; set; }
        public decimal Cat_Expenditures { get; set; }
        public decimal Cat_Budget { get; set; }
        public decimal Cat_Difference { get; set; }
        public string StateColor { get; set; }
        public int Month_ID { get; set; }
    }
}
