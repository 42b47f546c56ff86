// Stand-in for SmartLocalization's SmartCultureInfo: one language the game offers (Resources/Localization/Languages.json).
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string nativeName;
    }
}
