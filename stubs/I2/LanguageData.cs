// Stand-in for I2 Localization's I2.Loc.LanguageData (not the real package).
namespace I2.Loc
{
    public class LanguageData
    {
        public string Name;
        public string Code;
    }
}
