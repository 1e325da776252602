/*
 * Plain record pairing an id with a group value.
 */
namespace General.ABTests.Data
{
    public class ABTestGroupData
    {
        public int Id { get; set; }
        public int GroupValue { get; set; }
    }
}
