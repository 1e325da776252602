// Stand-in for I2 Localization's I2.Loc.TermData (not the real package).
namespace I2.Loc
{
    public class TermData
    {
        public string Term;
        public string[] Languages;
    }
}
