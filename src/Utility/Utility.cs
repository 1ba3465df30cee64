/*
 * Gathers the add-in's shared support code: fixed product strings, language-code mapping, feature
 * checkout through WelvidexInfo, and usage telemetry. Language codes start from a culture name or
 * the Windows user nation and become Windows language identifiers. Those identifiers choose the
 * translator database language, and a second numbering of them goes to the protection and
 * analytics objects. The static LangCode set by GetAutocadLanguage is read only when the
 * Protection singleton and the cached analytics manager are first built, so it must be set before
 * either is requested. Protection and WelvidexTelemetry each keep one lazily created object for
 * the whole process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Welvidex.Bim.Tools.Managed;
using Welvidex.Protection.Managed;

namespace Utility
{
    /// <summary>
    /// Fixed identifiers used by the other classes: name, version and messages table build both
    /// WelvidexInfo and the analytics manager, and PPP3D_MAIN and GENERIC_USER are the two features
    /// checked out together.
    /// </summary>
    public static class GeneralStrings
    {
        public static readonly string ApplicationName = "PowerPack for Plant 3D";
        public static readonly string ApplicationVersion = "2025";
        public static readonly string ApplicationVersionForAbout = "2025";
        public static readonly string WelvidexInfoMessagesTable = "ErrorMessages_Plant3DPP";
        public static readonly string PPP3D_MAIN = "PPP3D_MAIN";
        public static readonly string GENERIC_USER = "GENERIC_USER";
    }

    namespace Language
    {
        public enum TranslatorId
        {
            ePowerPack4P3D = 100
        }

        /// <summary>
        /// Values passed to GetUserGeoID; 16 is the Windows nation class, and only Nation is used
        /// here.
        /// </summary>
        internal enum GeoClass
        {
            Nation = 16,
            Region = 14
        }

        public class RegionAndLanguageHelper
        {
            /// <summary>
            /// Last code chosen by GetAutocadLanguage; it stays 0 until that runs, and
            /// GetFlexLanguageId passes 0 through unchanged.
            /// </summary>
            public static int LangCode
            {
                get;private set;
            }
            
            [DllImport("kernel32.dll", EntryPoint = "GetUserGeoID", ExactSpelling = true, SetLastError = true)]
            private static extern int GetUserGeoID(GeoClass geoClass);

            /// <summary>
            /// Any positive nLangId is used as given; zero or the default -1 falls back to the code
            /// derived from the user's Windows nation. If the database is in neither searched
            /// folder, no translator instance is created and nothing reports it.
            /// </summary>
            public static void InitStringTranslator(int nLangId = -1)
            {   
                int nLanguageId = nLangId > 0 ? nLangId : GetMachineCurrentLanguageCode();
                string mdbPath;

                if (TranslationsMdbPath("PowerPack4P3D.mdb", out mdbPath))
                {                           
                    // get translator instance
                    StringTranslatorCs.CreateInstance(mdbPath, (long)TranslatorId.ePowerPack4P3D, nLanguageId);
                }
            }

            /// <summary>
            /// Looks in the process current directory first, then beside the executing assembly, so
            /// a copy in the current directory wins. Exceptions from either probe are swallowed and
            /// the search moves on; a false result leaves mdbPath null.
            /// </summary>
            internal static bool TranslationsMdbPath(string fileName, out string mdbPath)
            {
                mdbPath = null;

                // primary, current directory
                try
                {
                    string current_mdbPath = Path.Combine(Directory.GetCurrentDirectory(), fileName);
                    if (File.Exists(current_mdbPath))
                    {
                        mdbPath = current_mdbPath;
                        return true;
                    }
                }
                catch (Exception){}

                // otherwise, assembly directory
                try
                {
                    string assembly_mdbPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
                    if (File.Exists(assembly_mdbPath))
                    {
                        mdbPath = assembly_mdbPath;
                        return true;
                    }
                }
                catch (Exception){}

                return false;
            }

            /// <summary>
            /// Maps a Windows language identifier to the numbering used for the About display. For
            /// example, 3084 gives 1, the same as 1036, and both 1034 and 1027 give 8. Unlisted
            /// identifiers, like 9 and 1033, end at 0.
            /// </summary>
            public static int GetLanguageForAbout(int languageId)
            {
                switch (languageId)
                {
                    case 1029: return 5;    //Czech Republic
                    case 1034: case 1027: return 8;      //Spain
                    case 1036: return 1;    //France
                    case 3084: return 1;    //Canada
                    case 1031: return 3;    //Germany
                    case 1040: return 17;    //Italy
                    case 1045: return 4;    //Poland
                    case 1046: return 19;    //Brazil
                    case 1048: return 2;    //Romania
                    case 1049: return 7;    //Russia
                    case 9: case 1033: return 0;    //United States
                    default: return 0;
                }
            }

            /// <summary>
            /// Switches the shared translator only when its list of available languages holds
            /// nLangId; an unknown identifier leaves the current language in place.
            /// </summary>
            internal static void ChangeTranslatorLanguage(int nLangId)
            {
                StringTranslatorCs translator = StringTranslatorCs.GetInstance((long)TranslatorId.ePowerPack4P3D);

                // retrieve all available languages
                Dictionary<int, string> availableLanguages = new Dictionary<int, string>();
                translator.GetAvailableLanguages(ref availableLanguages);

                // The null-conditional check treats a dictionary set to null by the ref call as
                // having no languages.
                if (availableLanguages?.ContainsKey(nLangId) == true)
                {
                    StringTranslatorCs.ChangeLanguage(nLangId);
                }
            }
            
            /// <summary>
            /// Matches on the culture's EnglishName text rather than its identifier, so any English
            /// variant, such as en-GB, yields 9 and not 2057. If no branch matches, LangCode keeps
            /// its previous value and that is returned, which is 0 on the first call.
            /// </summary>
            public static int GetAutocadLanguage(CultureInfo cult)
            {
                if (cult.EnglishName.Contains("English"))
                {
                    LangCode = 9;
                }
                else if (cult.EnglishName.Contains("German") || cult.EnglishName.Contains("Germany"))
                {
                    LangCode = 1031;
                }
                else if (cult.EnglishName.Contains("Spanish") || cult.EnglishName.Contains("Spain"))
                {
                    LangCode = 1034;
                }
                else if (cult.EnglishName.Contains("Polish") || cult.EnglishName.Contains("Poland"))
                {
                    LangCode =  1045;
                }
                else if (cult.EnglishName.Contains("French") || cult.EnglishName.Contains("France"))
                {
                    LangCode =  1036;
                }
                else if (cult.EnglishName.Contains("Italian") || cult.EnglishName.Contains("Italy"))
                {
                    LangCode =  1040;
                }
                else if (cult.EnglishName.Contains("Czech"))
                {
                    LangCode =  1029;
                }
                return LangCode;
            }

            /// <summary>
            /// Reads the user's nation through GetUserGeoID and turns it into a Windows language
            /// identifier. For example, nation 242 gives 2057 and 039 gives 3084. Any nation not
            /// listed, or an exception from the call, ends at the English default 9. C# has no
            /// octal literals, so 084 is simply 84.
            /// </summary>
            public static int GetMachineCurrentLanguageCode()
            {
                try
                {
                    int nationId = GetUserGeoID(GeoClass.Nation);
                    switch (nationId)
                    {
                        case 242:   // United Kingdom
                            return 2057;

                        case 244:   // United States
                            return 1033;

                        case 084:   // France
                            return 1036;

                        case 039:   // Canada
                            return 3084;

                        case 094:   // Germany
                            return 1031;

                        case 075:   // Czech
                            return 1029;

                        case 143:
                            return 1051;
                        case 191:   // Poland
                            return 1045;
                        case 200:   // Romania
                            return 1048;

                        case 118:   // Italy
                            return 1040;

                        case 217:   // Spain
                            return 1034;

                        case 193:   // Portugal
                            return 2070;

                        case 032:   // Brazil
                            return 1046;

                        case 176:   // Netherlands
                            return 1043;
                        case 203:   // Russia
                            return 1049;

                        case 035:
                            return 1026;

                        case 235:   // Turkey
                            return 1055;

                        case 237:
                            return 1028;

                        case 134:
                            return 1042;

                    }
                }
                catch (Exception)
                {
                    // nothing to catch 
                }

                // nothing set, use english as default
                return 9;
            }

            /// <summary>
            /// Converts a Windows language identifier to the numbering handed to WelvidexInfo and
            /// the analytics manager. For example, 1040 becomes 17 and 0x0809, which is 2057,
            /// becomes 9. Unlisted values, including 9, 0 and the -1 default, come back unchanged.
            /// </summary>
            public static int GetFlexLanguageId(int flexLanguageId = -1)
            {
                switch (flexLanguageId)
                {
                    case 1036: flexLanguageId = 1; break;
                    case 3084: flexLanguageId = 16; break;
                    case 1029: flexLanguageId = 5; break;
                    case 1031: flexLanguageId = 3; break;
                    case 1032: flexLanguageId = 15; break;
                    case 1040: flexLanguageId = 17; break;
                    case 2070: flexLanguageId = 19; break;
                    case 1048: flexLanguageId = 2; break;
                    case 1034: flexLanguageId = 8; break;
                    case 0x0809: flexLanguageId = 9; break;
                    case 1033: flexLanguageId = 10; break;
                    case 1045: flexLanguageId = 4; break;
                    case 1049: flexLanguageId = 7; break;
                }

                return flexLanguageId;
            }
        }
    }
    namespace Protection
    {
        /// <summary>
        /// This is a lazily created singleton. The constructor is private, so every caller shares
        /// one WelvidexInfo and its checked-out features.
        /// </summary>
        public class Protection
        {
            /// <summary>
            /// Created in the constructor and kept for the singleton's lifetime; every checkout
            /// goes through it.
            /// </summary>
            WelvidexInfo welvidexInfo;

            private static Protection instance = null;

            private static readonly string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            /// <summary>
            /// Version used by CheckOut when none is given and for the PPP3D_MAIN mandatory
            /// feature; GeneralFeatureVersion is used for GENERIC_USER.
            /// </summary>
            private static readonly int AppFeatureVersion = 9100;
            private static readonly int GeneralFeatureVersion = 800;

            /// <summary>
            /// Language is taken from LangCode at this moment, so the singleton keeps whatever code
            /// was set before the first GetInstance call. The demo path points at a file inside the
            /// plug-in bundle under the common application data folder.
            /// </summary>
            Protection()
            {
                welvidexInfo = new WelvidexInfo(GeneralStrings.ApplicationName, GeneralStrings.ApplicationVersion);
                welvidexInfo.SetSpecificInfo(GeneralStrings.WelvidexInfoMessagesTable, Language.RegionAndLanguageHelper.GetFlexLanguageId(Language.RegionAndLanguageHelper.LangCode));
                welvidexInfo.SetDemoASRPath(AppDataPath + "//Autodesk//ApplicationPlugins//" +
                   "PowerPack for Autodesk Plant 3D 2025.bundle//LocalTrial_Welvidex PowerPack for Plant 3D.asr");
            }

            private static string buildNumber = string.Empty;

            private static string strBuildDate = string.Empty;

            /// <summary>
            /// While false, both CheckOut and CheckOutFeatures return true without calling
            /// WelvidexInfo, so it must be set true before those calls for a real checkout.
            /// </summary>
            public static bool isPPUP = false;

            /// <summary>
            /// Re-reads the last write time of version.txt in the bundle folder on each access and
            /// formats it as a short date in the current culture. A missing file or any exception
            /// gives an empty string.
            /// </summary>
            public static string GetBuildDate
            {
                get
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(AppDataPath +
                           "//Autodesk//ApplicationPlugins//PowerPack for Autodesk Plant 3D 2025.bundle//" +
                           "version.txt");
                        strBuildDate = fileInfo.Exists ? fileInfo.LastWriteTime.ToShortDateString() : string.Empty;
                    }
                    catch
                    {
                        strBuildDate = string.Empty;
                    }

                    return strBuildDate;
                }
            }

            /// <summary>
            /// Returns the whole text of version.txt, including any trailing newline, re-read on
            /// each access; any read failure gives an empty string.
            /// </summary>
            public static string GetBuildNumber
            {
                get
                {
                    try
                    {
                        buildNumber = System.IO.File.ReadAllText(AppDataPath +
                           "//Autodesk//ApplicationPlugins//PowerPack for Autodesk Plant 3D 2025.bundle//" +
                           "version.txt");
                    }
                    catch
                    {
                        buildNumber = string.Empty;
                    }

                    return buildNumber;

                }
            }

            /// <summary>
            /// Starts from an empty string and returns whatever the translator writes into it for
            /// the fixed English name.
            /// </summary>
            public static string GetApplicationName
            {
                get
                {
                    string applicationName = string.Empty;
                    StringTranslatorCs.StaticTranslateString("Advance PowerPack for Autodesk\u00AE Plant3D\u00AE", ref applicationName);

                    return applicationName;
                }

            }

            public static string GetApplicationVersion
            {
                get
                {
                    return GeneralStrings.ApplicationVersion;
                }

            }

            public static string GetApplicationVersionForAbout
            {
                get
                {
                    return GeneralStrings.ApplicationVersionForAbout;
                }

            }

            public static string GetFeature
            {
                get
                {
                    return GeneralStrings.PPP3D_MAIN;
                }

            }

            /// <summary>
            /// Creates the instance on the first call; later calls return that same object even if
            /// LangCode has changed since.
            /// </summary>
            public static Protection GetInstance()
            {
                if (instance == null)
                {
                    instance = new Protection();
                }
                return instance;
            }

            public void SignOutUserSessions()
            {
                welvidexInfo.SignOutUserSessions();
            }

            /// <summary>
            /// Registers both mandatory features with their versions and checks them out in one
            /// MultipleCheckOut call, returning its result. Each call adds the features again to
            /// the same WelvidexInfo.
            /// </summary>
            public bool CheckOutFeatures()
            {
                if (isPPUP == false)
                    return true;

                welvidexInfo.AddMandatoryFeature(GeneralStrings.PPP3D_MAIN, AppFeatureVersion);
                welvidexInfo.AddMandatoryFeature(GeneralStrings.GENERIC_USER, GeneralFeatureVersion);

                return welvidexInfo.MultipleCheckOut();
            }

            /// <summary>
            /// A version of -1 stands for AppFeatureVersion, so CheckOut("X") asks for version
            /// 9100; any other value is passed on as given.
            /// </summary>
            public bool CheckOut(string feature, int version = -1, bool test = false)
            {
                if (isPPUP == false)
                    return true;

                // The test flag is forwarded unchanged to WelvidexInfo.CheckOut.
                if (version == -1)
                    return welvidexInfo.CheckOut(feature, AppFeatureVersion, test);
                else
                    return welvidexInfo.CheckOut(feature, version, test);
            }


            /// <summary>
            /// Returns a fixed, untranslated notice of third-party components, one per line joined
            /// with Environment.NewLine.
            /// </summary>
            public static string GetCopyrightCotent()
            {
                return "Microsoft .Net Core 8.0, Copyright \u00A9 Microsoft Corporation." + Environment.NewLine +
                  "AutoCAD Plant 3D API 2025, Copyright \u00A9 Autodesk Inc. 2024" + Environment.NewLine +
                  "ZLib 1.2.8, Copyright \u00A9 1995-2020 Jean-loup Gailly and Mark Adle." + Environment.NewLine +
                  "FlexNet 11.13.1.2, Copyright \u00A9 Flexera Software LLC 2020." + Environment.NewLine +
                  "Google Drive API 3.0, Copyright \u00A9 Google Corporation 2020." + Environment.NewLine +
                  "Open XML SDK, Copyright \u00A9 Microsoft Corporation.";
            }
        }

    }

    namespace Telmetry
    {

        /// <summary>
        /// Keeps one analytics manager for the process and sends a single launch event before the
        /// first recorded command.
        /// </summary>
        public class WelvidexTelemetry
        {
            /// <summary>
            /// Set once the launch event is sent, so later RegisterCommand calls skip it.
            /// </summary>
            private static bool telemetryWasLaunched = false;

            private static WelvidexAnalyticsManagerCs analytics;

            private WelvidexTelemetry()
            { 

            }
            /// <summary>
            /// Built on first use with the language derived from LangCode at that time, then cached
            /// for all later calls.
            /// </summary>
            public static WelvidexAnalyticsManagerCs GetAnalytics()
            {
                if (analytics == null)
                {
                    analytics = WelvidexAnalyticsManagerCs.GetAnalytics(
                      GeneralStrings.ApplicationName, GeneralStrings.ApplicationVersion,
                      Language.RegionAndLanguageHelper.GetFlexLanguageId(Language.RegionAndLanguageHelper.LangCode), GeneralStrings.WelvidexInfoMessagesTable);
                }
             
                return analytics;
            }

            /// <summary>
            /// recordTime selects a start-command event instead of a plain command event. The first
            /// call in the process also sends the launch event before either.
            /// </summary>
            public static void RegisterCommand(string commandName, bool recordTime = false)
            {
                if (!telemetryWasLaunched)
                {
                    GetAnalytics().SendLaunchAppEvent(string.Empty);
                    telemetryWasLaunched = true;
                }

                WelvidexAnalyticsManagerCs analytics = GetAnalytics();

                if (recordTime)
                    analytics.SendStartCommandEvent(commandName, string.Empty);
                else
                    analytics.SendCommandEvent(commandName, string.Empty);

            }
        }

    }
}
