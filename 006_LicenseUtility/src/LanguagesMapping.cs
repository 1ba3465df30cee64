using System.Dynamic;
using System.Globalization;
using Welvidex.Protection.Managed;

namespace LicenseUtility
{
    class LanguagesMapping
    {
        public static LanguageCode GetCurrentUILanguageId()
        {
            // Unlisted languages fall back to generic English; Slovak shares the Czech code.
            switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "en":
                    {
                        // "ENG" is the Windows three-letter name for US English, so other English
                        // cultures get the generic code.
                        if (CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName == "ENG")
                            return LanguageCode.GR_LAN_ENGLISH_USA;
                        return LanguageCode.GR_LAN_ENGLISH;
                    }
                case "fr":
                    {
                        // "FRC" marks Canadian French; every other French culture maps to generic
                        // French.
                        if (CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName == "FRC")
                            return LanguageCode.GR_LAN_FRENCH_CANADIAN;

                        return LanguageCode.GR_LAN_FRENCH;
                    }
                case "ro":
                    return LanguageCode.GR_LAN_ROMANIAN;
                case "de":
                    return LanguageCode.GR_LAN_GERMAN;
                case "it":
                    return LanguageCode.GR_LAN_ITALIAN;
                case "pl":
                    return LanguageCode.GR_LAN_POLISH;
                case "cs":
                case "sk":
                    return LanguageCode.GR_LAN_CZECH;
                case "ru":
                    return LanguageCode.GR_LAN_RUSSIAN;
                case "es":
                    return LanguageCode.GR_LAN_SPANISH;
                case "pt":
                    return LanguageCode.GR_LAN_PORTUGUESE;

                default:
                    return LanguageCode.GR_LAN_ENGLISH;
            }
        }
    }
}
