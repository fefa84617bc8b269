/*
 * Label and amount pair for one month, used in the budget and expenditure lists.
 */
namespace Money.Model
{
    class MonthData
    {
        public string Month { get; set; }
        public decimal Value { get; set; }
    }
}
