/*
 * Maps the current UI culture's two-letter language name to the LanguageCode used by the license
 * managers; languages not listed fall back to eEnglish.
 */
using System.Dynamic;
using System.Globalization;
using Welvidex.Protection.Managed;

namespace LicenseUtility
{
    class LanguagesMapping
    {
        public static LanguageCode GetCurrentUILanguageId()
        {
            switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "en":
                    {
                        // "ENU" is the Windows three-letter name for US English, so other English
                        // cultures get the generic code.
                        if (CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName == "ENU")
                            return LanguageCode.eUSEnglish;
                        return LanguageCode.eEnglish;
                    }
                case "fr":
                    {
                        // Only the Windows name "FRC" gives eUSFrench; every other French culture
                        // gets eFrancais.
                        if (CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName == "FRC")
                            return LanguageCode.eUSFrench;

                        return LanguageCode.eFrancais;
                    }
                case "ro":
                    return LanguageCode.eRomanian;
                case "de":
                    return LanguageCode.eDeutsch;
                case "it":
                    return LanguageCode.eItalian;
                case "pl":
                    return LanguageCode.ePolish;
                // Czech and Slovak share one code.
                case "cs":
                case "sk":
                    return LanguageCode.eCesky;
                case "ru":
                    return LanguageCode.eRussian;
                case "es":
                    return LanguageCode.eSpanish;
                case "pt":
                    return LanguageCode.ePortuguese;

                // e.g. "ja" falls through to eEnglish.
                default:
                    return LanguageCode.eEnglish;
            }
        }
    }
}
