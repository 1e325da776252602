/*
 * Plain record of a test's id and name.
 */
namespace General.ABTests.Data
{
    public class ABTestData
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
