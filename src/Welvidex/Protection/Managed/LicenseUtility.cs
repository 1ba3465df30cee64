/*
 * Keeps the licensing state of the process and the local side of licensing. Two manager records
 * are allocated lazily on the unmanaged heap; the wrappers reach their license vectors through
 * returned pointers. Static fields hold the signed-in user name and the last server state. Every
 * remote operation goes through Request, which forwards to LicensingServiceStandIn.Request and
 * logs a refusal. Sign-in, activation and floating-server registration also persist values as
 * name=value lines in a settings file under local application data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using resourcesGui.WelvidexLicenseWizard;
using Stubs;

namespace std
{
    /// <summary>
    /// Layout of the native vector: first element, one past the last element, end of storage.
    /// </summary>
    internal unsafe struct vector<T> where T : unmanaged
    {
        /// <summary>
        /// The element count is _Mylast minus _Myfirst, and the capacity is _Myend minus _Myfirst.
        /// In a zeroed vector all three pointers are null, so both counts are 0 and the vector
        /// reads as empty.
        /// </summary>
        public T* _Myfirst;
        public T* _Mylast;
        public T* _Myend;
    }
}

namespace Welvidex.Protection.Managed
{
    /// <summary>
    /// Native license record; strings are UTF-16 in native memory.
    /// </summary>
    internal unsafe struct CryptlexLicenseData
    {
        /// <summary>
        /// Each string is a pointer to UTF-16 characters in native memory. In a zeroed record every
        /// one of them is null.
        /// </summary>
        public char* productId, productName, productVersionName, releaseVersion, expirationDate, key, serialNumber;
        public int licenseMode, daysLeft;
        public bool desktopSubscription, trial;

        /// <summary>
        /// Each getter returns the stored pointer itself, so callers read the native memory it
        /// points to.
        /// </summary>
        public char* GetproductId() { return productId; }
        public char* GetproductName() { return productName; }
        public char* GetproductVersionName() { return productVersionName; }
        public char* GetreleaseVersion() { return releaseVersion; }
        public char* GetexpirationDate() { return expirationDate; }
        public char* Getkey() { return key; }
        public char* GetserialNumber() { return serialNumber; }
        public int GetlicenseMode() { return licenseMode; }
        public int GetdaysLeft() { return daysLeft; }
        public bool GetdesktopSubscription() { return desktopSubscription; }
        public bool Gettrial() { return trial; }
    }

    /// <summary>
    /// Native named-user license record: the Cryptlex record followed by the active flag.
    /// </summary>
    internal unsafe struct NamedUserCryptlexLicenseData
    {
        /// <summary>
        /// The Cryptlex record is embedded first, so a named-user record starts with the same
        /// layout. The getters below forward to it, and only active is extra.
        /// </summary>
        public CryptlexLicenseData license;
        public bool active;

        public char* GetproductId() { return license.productId; }
        public char* GetproductName() { return license.productName; }
        public char* GetproductVersionName() { return license.productVersionName; }
        public char* GetreleaseVersion() { return license.releaseVersion; }
        public char* GetexpirationDate() { return license.expirationDate; }
        public char* Getkey() { return license.key; }
        public char* GetserialNumber() { return license.serialNumber; }
        public int GetlicenseMode() { return license.licenseMode; }
        public int GetdaysLeft() { return license.daysLeft; }
        public bool GetdesktopSubscription() { return license.desktopSubscription; }
        public bool Gettrial() { return license.trial; }
        public bool Getactive() { return active; }
    }

    /// <summary>
    /// Native Flex license record.
    /// </summary>
    internal unsafe struct FlexLicenseData
    {
        /// <summary>
        /// Unlike the Cryptlex record, this one has no product id, days left, subscription or trial
        /// fields.
        /// </summary>
        public char* productName, releaseVersion, expirationDate, key, serialNumber;
        public int licenseMode;
    }

    /// <summary>
    /// The native managers hold the language and the licenses that the licensing client has
    /// activated on this machine.
    /// </summary>
    internal unsafe struct CryptlexLicenseUtilityManager
    {
        /// <summary>
        /// Only set through the SetLanguage functions; GetPrompt, as shown, does not read it.
        /// </summary>
        public int language;
        /// <summary>
        /// Named-user licenses are kept in a vector separate from the standard ones.
        /// </summary>
        public std.vector<CryptlexLicenseData> licenses;
        public std.vector<NamedUserCryptlexLicenseData> namedUserLicenses;
    }

    internal unsafe struct FlexLicenseUtilityManager
    {
        public int language;
        public std.vector<FlexLicenseData> licenses;
    }

    /// <summary>
    /// The native licensing layer under the managed wrappers. Requests to the vendors' services
    /// go to the licensing client (the stand-in in stubs/); key checks, request files, settings
    /// and prompts are local.
    /// </summary>
    internal static unsafe class LicenseUtility
    {
        /// <summary>
        /// Days left reported for a license that never expires.
        /// </summary>
        public const int LifetimeDaysLeft = int.MaxValue;

        /// <summary>
        /// Null until the matching GetInstance call. After that call, the same pointer is returned
        /// for the rest of the process.
        /// </summary>
        private static CryptlexLicenseUtilityManager* cryptlexInstance;
        private static FlexLicenseUtilityManager* flexInstance;
        /// <summary>
        /// Only a call with update set changes this, to Healthy or Unreachable.
        /// </summary>
        private static CryptlexServerStateCs serverState = CryptlexServerStateCs.Unknown;
        /// <summary>
        /// Null means no one is signed in; Authenticate sets it and CleanupExistingAuthentication
        /// clears it.
        /// </summary>
        private static string authenticatedUser;

        /// <summary>
        /// Six groups of six letters or digits joined by hyphens: 36 characters plus 5 hyphens, 41
        /// in all. IgnoreCase lets lower-case keys such as ab12cd-… match.
        /// </summary>
        private static readonly Regex cryptlexKey = new Regex("^[A-Z0-9]{6}(-[A-Z0-9]{6}){5}$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Eight groups of four letters or digits joined by hyphens: 32 characters plus 7 hyphens,
        /// 39 in all. A 41-character Cryptlex key therefore never matches it.
        /// </summary>
        private static readonly Regex flexKey = new Regex("^[A-Z0-9]{4}(-[A-Z0-9]{4}){7}$", RegexOptions.IgnoreCase);

        private static T* Allocate<T>() where T : unmanaged
        {
            // AllocHGlobal returns uninitialised memory. The next line zeroes the whole struct, so
            // pointers start as null and vectors start empty.
            T* instance = (T*)Marshal.AllocHGlobal(sizeof(T));
            *instance = default(T);
            return instance;
        }

        public static CryptlexLicenseUtilityManager* CryptlexLicenseUtilityManager_GetInstance()
        {
            // The first call allocates; every later call returns the same manager.
            if (cryptlexInstance == null)
                cryptlexInstance = Allocate<CryptlexLicenseUtilityManager>();
            return cryptlexInstance;
        }

        public static FlexLicenseUtilityManager* FlexLicenseUtilityManager_GetInstance()
        {
            if (flexInstance == null)
                flexInstance = Allocate<FlexLicenseUtilityManager>();
            return flexInstance;
        }

        public static std.vector<CryptlexLicenseData>* CryptlexLicenseUtilityManager_GetLicenses(CryptlexLicenseUtilityManager* instance)
        {
            // Returns the address of the field inside the manager, so writes through it change the
            // manager itself.
            return &instance->licenses;
        }

        public static std.vector<NamedUserCryptlexLicenseData>* CryptlexLicenseUtilityManager_GetNamedUserLicenses(CryptlexLicenseUtilityManager* instance)
        {
            return &instance->namedUserLicenses;
        }

        public static std.vector<FlexLicenseData>* FlexLicenseUtilityManager_GetLicenses(FlexLicenseUtilityManager* instance)
        {
            return &instance->licenses;
        }

        public static void CryptlexLicenseUtilityManager_SetLanguage(CryptlexLicenseUtilityManager* instance, int languageId)
        {
            // Stores the id only.
            instance->language = languageId;
        }

        public static void FlexLicenseUtilityManager_SetLanguage(FlexLicenseUtilityManager* instance, int languageId)
        {
            instance->language = languageId;
        }

        /// <summary>
        /// No prompt table ships with this build, so every prompt is the caller's fallback.
        /// </summary>
        public static string GetPrompt(int languageId, int promptId, string fallback)
        {
            return fallback;
        }

        /// <summary>
        /// The instance is not consulted; the state is the process-wide user name.
        /// </summary>
        public static bool CryptlexLicenseUtilityManager_IsAuthenticated(CryptlexLicenseUtilityManager* instance)
        {
            return authenticatedUser != null;
        }

        public static string GetAuthenticatedUserName()
        {
            return authenticatedUser;
        }

        public static bool Authenticate(string user, string password, ref string message)
        {
            // On a refusal, message holds the reason and both the user field and the NamedUser
            // setting stay as they were.
            if (!Request("Sign-in of " + user, ref message))
                return false;
            authenticatedUser = user;
            // Persists the user name, so the setting outlives the process while authenticatedUser
            // does not.
            SetSetting("NamedUser", user);
            return true;
        }

        /// <summary>
        /// Forgets the signed-in and the stored user of this machine.
        /// </summary>
        public static bool CleanupExistingAuthentication(ref string message)
        {
            // Always succeeds and leaves message untouched.
            authenticatedUser = null;
            SetSetting("NamedUser", null);
            return true;
        }

        public static int CryptlexLicenseUtilityManager_GetLifetimeDaysLeft()
        {
            return LifetimeDaysLeft;
        }

        /// <summary>
        /// Without update, the state last found is returned (Unknown before the first query).
        /// </summary>
        public static CryptlexServerStateCs CryptlexLicenseUtilityManager_GetCryptlexServerState(bool update)
        {
            // Any refusal counts as Unreachable. The reason is dropped here, although Request has
            // already logged it.
            if (update)
            {
                string error = null;
                // For example, when Request returns false, serverState becomes Unreachable, and
                // later calls without update keep returning it.
                serverState = Request("Server state query", ref error) ? CryptlexServerStateCs.Healthy : CryptlexServerStateCs.Unreachable;
            }
            return serverState;
        }

        public static bool CheckCryptlexKey(string key)
        {
            // The null test comes first because Regex.IsMatch throws on null. An empty string
            // fails the pattern and so returns false.
            return key != null && cryptlexKey.IsMatch(key);
        }

        public static bool CheckFlexKey(string key)
        {
            return key != null && flexKey.IsMatch(key);
        }

        /// <summary>
        /// Sends one request to the vendor's service through the licensing client; a refusal is
        /// logged with its reason.
        /// </summary>
        public static bool Request(string request, ref string error)
        {
            // The callee sets error. On failure it is logged and the log saved before false is
            // returned.
            if (LicensingServiceStandIn.Request(request, out error))
                return true;
            Logger.LogError(error);
            Logger.SaveLog();
            return false;
        }

        public static bool ActivateOnline(string key, string serial, ref string error)
        {
            // Key and serial are stored before the request, so GetLastActivationKeyAndSerial
            // returns them even when the activation is refused.
            SetLastActivationKeyAndSerial(key, serial);
            return Request("Online activation of " + key, ref error);
        }

        /// <summary>
        /// Writes an offline activation or deactivation request for the vendor to answer.
        /// </summary>
        public static bool GenerateRequestFile(string kind, string key, string serial, string productId, string path, ref string error)
        {
            try
            {
                XmlDocument request = new XmlDocument();
                // The root element is named after kind, so kind must be a valid XML name or
                // CreateElement throws, which the catch turns into false.
                XmlElement root = request.CreateElement(kind);
                request.AppendChild(root);
                root.AppendChild(request.CreateElement("Key")).InnerText = key;
                root.AppendChild(request.CreateElement("SerialNumber")).InnerText = serial;
                // The ProductId element is left out entirely when productId is null.
                if (productId != null)
                    root.AppendChild(request.CreateElement("ProductId")).InnerText = productId;
                root.AppendChild(request.CreateElement("Machine")).InnerText = Environment.MachineName;
                request.Save(path);
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as a bad path or a failed write, becomes error and false.
                // Nothing is rethrown.
                error = e.Message;
                Logger.LogError(error);
                return false;
            }
        }

        /// <summary>
        /// Keeps the floating license server as a setting; an existing one stays unless
        /// overwrite is set.
        /// </summary>
        public static bool RegisterFloatingServer(string system, string serverName, string port, bool overwrite)
        {
            if (!overwrite && GetSetting(system + "FloatingServer") != null)
                return false;
            SetSetting(system + "FloatingServer", serverName + ":" + port);
            return true;
        }

        public static bool UnregisterFloatingServer(string system, string serverName, string port)
        {
            // The server is only removed when the stored value equals serverName:port exactly.
            // Otherwise the call returns false and leaves the setting unchanged.
            if (GetSetting(system + "FloatingServer") != serverName + ":" + port)
                return false;
            SetSetting(system + "FloatingServer", null);
            return true;
        }

        public static bool GetLastActivationKeyAndSerial(ref string key, ref string serial)
        {
            string lastKey = GetSetting("LastActivationKey"), lastSerial = GetSetting("LastSerialNumber");
            // Both values must be stored. If either is missing, false is returned and the ref
            // arguments keep their incoming values.
            if (lastKey == null || lastSerial == null)
                return false;
            key = lastKey;
            serial = lastSerial;
            return true;
        }

        public static void SetLastActivationKeyAndSerial(string key, string serial)
        {
            SetSetting("LastActivationKey", key);
            SetSetting("LastSerialNumber", serial);
        }

        private static string SettingsPath
        {
            get
            {
                // The folder is created on every access, so reads and writes never hit a missing
                // directory.
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Welvidex", "Licensing");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "Settings.txt");
            }
        }

        public static string GetSetting(string name)
        {
            string path = SettingsPath;
            if (!File.Exists(path))
                return null;
            // The first line beginning with name= wins.
            string line = File.ReadAllLines(path).FirstOrDefault(l => l.StartsWith(name + "="));
            // The value is everything after the first =, so it may itself contain =. For example,
            // LastSerialNumber=999977-FR-YCSAJ38 yields the text from index 17 on. A missing file
            // or line gives null.
            return line?.Substring(name.Length + 1);
        }

        /// <summary>
        /// A null value removes the setting.
        /// </summary>
        public static void SetSetting(string name, string value)
        {
            string path = SettingsPath;
            // Every line for this name is dropped before at most one new line is appended at the
            // end. Duplicates therefore collapse, and the whole file is rewritten on each call.
            List<string> lines = File.Exists(path) ? File.ReadAllLines(path).Where(l => !l.StartsWith(name + "=")).ToList() : new List<string>();
            if (value != null)
                lines.Add(name + "=" + value);
            File.WriteAllLines(path, lines);
        }
    }
}
