/*
 * Acts as a client for a remote license service: it logs a user in, lists licenses, opens, checks
 * and closes license sessions and device registrations, reads timing and device-limit settings,
 * and talks to a separate local watcher process over a named pipe. One lazily created instance
 * holds the server base address, the machine name and the current process id, and every request
 * reuses them. Authenticate must run first to store the address, and MachineName should be set
 * before any call that sends it. Each request builds its own HttpClient, posts or gets JSON with
 * the token in a header, and mostly turns failures into null, false or a fresh Response rather
 * than throwing. Synchronous public wrappers block on the async requests through Result, and
 * static helpers launch the watcher executable and send it text commands.
 */
using JsonUtility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

#nullable disable

namespace DalvoVex
{
    /// <summary>
    /// Keeps connection state between calls, so instance members only work as expected when reached
    /// through TheOneAndOnly, which is the only way to obtain an instance since the constructor is
    /// private.
    /// </summary>
    public class NamedAccountSorcerer
    {
        /// <summary>
        /// Backing field for the shared instance; it stays null until TheOneAndOnly is first read.
        /// </summary>
        private static NamedAccountSorcerer saruman;
        /// <summary>
        /// Creates the instance on first access and returns that same object on every later access.
        /// </summary>
        public static NamedAccountSorcerer TheOneAndOnly
        {
            get
            {
                if (saruman is null)
                {
                    saruman = new NamedAccountSorcerer();
                }
                return saruman;
            }
        }
        /// <summary>
        /// Base address of the license server; it is empty until Authenticate stores it, and until
        /// then every later request path has no host in front of it.
        /// </summary>
        private string url = String.Empty;
        /// <summary>
        /// Machine name sent in the umn field of session, device and license request bodies; it is
        /// only changed through MachineName.
        /// </summary>
        private string umn = String.Empty;
        /// <summary>
        /// Becomes true after the watcher pipe has accepted one registration message, so
        /// RegisterProcessId sends at most one successful registration per instance.
        /// </summary>
        private bool processIdRegistered = false;
        private const string licenseRoute = "/v2/License/";
        public string MachineName
        {
            get { return umn; }
            set { umn = value; }
        }
        /// <summary>
        /// Current process id as text, captured once in the constructor and sent with sign-in and
        /// sign-out session requests and with the watcher registration.
        /// </summary>
        private string processId = String.Empty;

        private NamedAccountSorcerer()
        {
            Process process = Process.GetCurrentProcess();
            if (process is not null)
            {
                processId = process.Id.ToString();
            }
            else
            {
                processId = String.Empty;
            }
        }

        /// <summary>
        /// Runs at the start of every request method; it sets a process-wide setting, so it also
        /// affects other HTTP code in the same process.
        /// </summary>
        public static void EnsureSecurityProtocol()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
        }

        /// <summary>
        /// Posts the username and password as JSON to the login route and returns the raw response
        /// body, which callers pass on as the access token to the other requests. It returns null
        /// on a non-success status or on any exception.
        /// </summary>
        public async Task<string> Authenticate(string url, string username, string password)
        {
            EnsureSecurityProtocol();
            try
            {
                // Stored before the request is sent, so the address is kept even when the login
                // fails and later calls still target it.
                this.url = url;
                using HttpClient client = new HttpClient();
                {
                    // Anonymous object serialized as {"username":...,"password":...}; the property
                    // names become the JSON keys the server reads.
                    var cred = new { username = username, password = password };
                    var json = JsonConvert.SerializeObject(cred);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(url + "/v2/account/login", content).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content?.ReadAsStringAsync();
                    }
                    else
                    {
                        Debug.WriteLine("Statut de la réponse : " + response.StatusCode);
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Erreur : " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Gets the license list for the token from the Licenses route. It returns null for an
        /// empty token, a failed status or any exception, and also when the body has no items.
        /// </summary>
        public async Task<List<LicenseData>> GetLicenses(string accessToken)
        {
            EnsureSecurityProtocol();
            try
            {
                if (string.IsNullOrEmpty(accessToken))
                {
                    return null;
                }
                else
                {
                    using HttpClient client = new HttpClient();
                    {
                        // Every authenticated request in this class sends the token in this custom
                        // header rather than in an Authorization header.
                        client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                        var response = await client.GetAsync(url + "/v2/Licenses").ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            var json = await response.Content.ReadAsStringAsync();
                            var result = JsonConvert.DeserializeObject<LicensesResponse>(json);
                            // Both null-conditional steps let a body without an items array give
                            // null rather than throw.
                            return result?.items?.ToList();
                        }
                        else
                        {
                            Debug.WriteLine("Statut de la réponse : " + response.StatusCode);
                            return null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fills sessionTimeout and heartbeat only when the server reply passes the checks;
        /// otherwise both ref values keep what the caller passed in and false is returned. It
        /// blocks the calling thread until the request completes.
        /// </summary>
        public bool GetSessionTiming(string accessToken, ref int sessionTimeout, ref int heartbeat)
        {
            TimingResponse response = GetTimingAsync(accessToken).Result;
            // The heartbeat must fall strictly inside the timeout: for example timeout 300 with
            // heartbeat 60 is accepted, while heartbeat 300, heartbeat 0 or a reply whose success
            // flag is false is rejected.
            bool isSessionValid = response is not null && response.success && response.sessionTimeout > 0 && response.heartbeat > 0 && response.heartbeat < response.sessionTimeout;
            if (isSessionValid)
            {
                sessionTimeout = response.sessionTimeout;
                heartbeat = response.heartbeat;
            }
            return isSessionValid;
        }

        /// <summary>
        /// Reads the timings route and deserializes the body; it gives null on an empty token, a
        /// failed status or any exception, and GetSessionTiming treats null as invalid.
        /// </summary>
        private async Task<TimingResponse> GetTimingAsync(string accessToken)
        {
            EnsureSecurityProtocol();
            try
            {
                if (string.IsNullOrEmpty(accessToken))
                {
                    return null;
                }
                else
                {
                    using HttpClient client = new HttpClient();
                    {
                        client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                        var response = await client.GetAsync(url + "/v2/timings").ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            var json = await response.Content.ReadAsStringAsync();
                            return JsonConvert.DeserializeObject<TimingResponse>(json);
                        }
                        else
                        {
                            Debug.WriteLine("Statut de la réponse : " + response.StatusCode);
                            return null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Synchronous wrappers over Session; each picks the action that selects both the route and
        /// the body shape, and the two device actions send no activation key.
        /// </summary>
        public Response SignInSession(string accessToken, string activationKey)
        {
            return Session(accessToken, activationKey, SessionAction.SignInSession).Result;
        }

        public Response SignOutSession(string accessToken, string activationKey)
        {
            return Session(accessToken, activationKey, SessionAction.SignOutSession).Result;
        }

        public Response CheckSession(string accessToken, string activationKey)
        {
            return Session(accessToken, activationKey, SessionAction.CheckSession).Result;
        }

        public Response SignInDevice(string accessToken)
        {
            return Session(accessToken, null, SessionAction.SignInDevice).Result;
        }

        public Response SignOutDevice(string accessToken)
        {
            return Session(accessToken, null, SessionAction.SignOutDevice).Result;
        }

        /// <summary>
        /// Shared worker for the five session and device actions. It builds the route from
        /// GetSessionRequest, picks a body by action, posts it and deserializes the reply. Any
        /// failure gives a new Response rather than null.
        /// </summary>
        private async Task<Response> Session(string accessToken, string activationKey, SessionAction action)
        {
            EnsureSecurityProtocol();
            // The && binds tighter than the ||, so an empty token always stops the call, while an
            // empty activation key stops it only for the three session actions, because device
            // actions never send a key.
            if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(activationKey) && action != SessionAction.SignInDevice && action != SessionAction.SignOutDevice)
            {
                return new Response();
            }
            else
            {
                string request = GetSessionRequest(action);
                using HttpClient client = new HttpClient();
                {
                    client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                    object reqBody = null;
                    switch (action)
                    {
                        case SessionAction.SignInSession:
                        case SessionAction.SignOutSession:
                            // Sign-in and sign-out include the process id so the server can tell
                            // apart several processes on the same machine using one key.
                            reqBody = new { key = activationKey, umn = umn, processId = processId };
                            break;
                        case SessionAction.CheckSession:
                            // The check body carries the key and machine name but no process id.
                            reqBody = new { key = activationKey, umn = umn };
                            break;
                        case SessionAction.SignInDevice:
                        case SessionAction.SignOutDevice:
                            // Device actions identify the machine by its name alone.
                            reqBody = new { umn = umn };
                            break;
                    }
                    try
                    {
                        var json = JsonConvert.SerializeObject(reqBody);
                        var content = new StringContent(json, Encoding.UTF8, "application/json");
                        var response = await client.PostAsync(url + request, content).ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            var resultJson = await response.Content.ReadAsStringAsync();
                            return JsonConvert.DeserializeObject<Response>(resultJson);
                        }
                        else
                        {
                            Debug.WriteLine("Error executing request : " + request + " Response status code : " + response.StatusCode.ToString());
                            // A non-success status is logged and mapped to a new Response, so
                            // callers see the same shape as for a skipped or failed request.
                            return new Response();
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("Error executing request : " + request + " " + ex.Message);
                        return new Response();
                    }
                }
            }
        }

        /// <summary>
        /// Both wrappers block on LicenseActionRequest-style calls through CryptlexRequest and
        /// return its boolean outcome.
        /// </summary>
        public bool DeactivateLicenseOnServer(string accessToken, string activationKey)
        {
            return CryptlexRequest(accessToken, activationKey, CryptlexAction.DeactivateLicense).Result;
        }

        public bool IsLicenseActivatedOnServer(string accessToken, string activationKey)
        {
            return CryptlexRequest(accessToken, activationKey, CryptlexAction.IsLicenseActivated).Result;
        }

        /// <summary>
        /// Posts the key and machine name to a license action route and returns true only when the
        /// reply deserializes with success set. Unlike the other request methods it has no catch,
        /// so a network exception reaches the caller through Result, wrapped in an
        /// AggregateException.
        /// </summary>
        private async Task<bool> CryptlexRequest(string accessToken, string activationKey, CryptlexAction cryptlexAction)
        {
            EnsureSecurityProtocol();
            // Both token and key are required here; either being null or empty returns false
            // without any request.
            if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(activationKey))
            {
                return false;
            }
            else
            {
                string cryptlexRequest = GetCryptlexRequest(cryptlexAction);
                using HttpClient client = new HttpClient();
                {
                    client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                    var postData = new { key = activationKey, umn = this.umn };
                    var json = JsonConvert.SerializeObject(postData);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");

                    // The route is the license prefix followed by the action name, for example the
                    // deactivate action posts to url + "/v2/License/DeactivateLicense".
                    var response = await client.PostAsync(url + "/v2/License/" + cryptlexRequest, content).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        var resultJson = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<Response>(resultJson);
                        return result is not null && result.success;
                    }
                    else
                    {
                        Debug.WriteLine("Request : " + cryptlexRequest + " Statut de la réponse : " + response.StatusCode);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the device limit into the ref argument only when the reply exists and reports
        /// success; otherwise the argument is left as passed and false is returned.
        /// </summary>
        public bool GetMaxNumberOfDevices(string accessToken, ref int maxNumberOfDevices)
        {
            MaxNumberOfDevicesResponse response = GetMaxNumberOfDevicesAsync(accessToken).Result;
            bool isResponseCorrect = response is not null && response.success;
            if (isResponseCorrect)
            {
                maxNumberOfDevices = response.numberOfDevices;
            }
            return isResponseCorrect;
        }

        private async Task<MaxNumberOfDevicesResponse> GetMaxNumberOfDevicesAsync(string accessToken)
        {
            EnsureSecurityProtocol();
            try
            {
                if (string.IsNullOrEmpty(accessToken))
                {
                    return null;
                }
                else
                {
                    using HttpClient client = new HttpClient();
                    {
                        client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                        var response = await client.GetAsync(url + "/v2/License/maxNumberOfDevices").ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            var json = await response.Content.ReadAsStringAsync();
                            return JsonConvert.DeserializeObject<MaxNumberOfDevicesResponse>(json);
                        }
                        else
                        {
                            Debug.WriteLine("Statut de la réponse : " + response.StatusCode);
                            return null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetMaxNumberOfDevices, for the interval between device flushes.
        /// </summary>
        public bool GetFlushDevicesInterval(string accessToken, ref int deviceFlushInterval)
        {
            FlushDevicesResponse response = GetFlushDevicesIntervalAsync(accessToken).Result;
            bool isResponseCorrect = response is not null && response.success;
            if (isResponseCorrect)
            {
                deviceFlushInterval = response.deviceFlushInterval;
            }
            return isResponseCorrect;
        }

        private async Task<FlushDevicesResponse> GetFlushDevicesIntervalAsync(string accessToken)
        {
            EnsureSecurityProtocol();
            try
            {
                if (string.IsNullOrEmpty(accessToken))
                {
                    return null;
                }
                else
                {
                    using HttpClient client = new HttpClient();
                    {
                        client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                        var response = await client.GetAsync(url + "/v2/License/flushDevicesInterval").ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            var json = await response.Content.ReadAsStringAsync();
                            return JsonConvert.DeserializeObject<FlushDevicesResponse>(json);
                        }
                        else
                        {
                            Debug.WriteLine("Statut de la réponse : " + response.StatusCode);
                            return null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts with no body to the flush route and returns the deserialized reply, or a new
        /// Response on an empty token, a failed status or an exception.
        /// </summary>
        private async Task<Response> FlushAllDevicesAsync(string accessToken)
        {
            EnsureSecurityProtocol();
            if (string.IsNullOrEmpty(accessToken))
            {
                return new Response();
            }
            else
            {
                using HttpClient client = new HttpClient();
                {
                    client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                    try
                    {
                        // A null content is passed, so the POST carries no JSON body at all.
                        var response = await client.PostAsync(url + "/v2/License/flushDevices", null).ConfigureAwait(false);
                        if (response is not null && response.IsSuccessStatusCode)
                        {
                            var resultJson = await response.Content.ReadAsStringAsync();
                            return JsonConvert.DeserializeObject<Response>(resultJson);
                        }
                        else
                        {
                            return new Response();
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("Erreur demande : " + ex.Message);
                        return new Response();
                    }
                }
            }
        }

        /// <summary>
        /// Blocks until CanFlushDevicesAsync finishes and returns its answer.
        /// </summary>
        public bool CanFlushDevices(string accessToken)
        {
            return CanFlushDevicesAsync(accessToken).Result;
        }

        private async Task<bool> CanFlushDevicesAsync(string accessToken)
        {
            EnsureSecurityProtocol();
            try
            {
                if (string.IsNullOrEmpty(accessToken))
                {
                    return false;
                }
                else
                {
                    using HttpClient client = new HttpClient();
                    {
                        client.DefaultRequestHeaders.Add("X-ACCESS-TOKEN", accessToken);
                        var response = await client.GetAsync(url + "/v2/License/canFlushDevices").ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            var resultJson = await response.Content.ReadAsStringAsync();
                            var result = JsonConvert.DeserializeObject<Response>(resultJson);
                            // Permission is granted only by a reply whose success flag is true; a
                            // body that deserializes to null counts as refused.
                            return result is not null && result.success;
                        }
                        else
                        {
                            Debug.WriteLine("Statut de la réponse : " + response.StatusCode);
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether either of two hosts answers an ICMP echo, without touching the license
        /// server.
        /// </summary>
        public static bool CheckInternetConnection()
        {
            return CheckConnection();
        }

        private static bool CheckConnection()
        {
            // The second host is pinged only when the first fails, so a fully offline check can
            // take about two ping timeouts.
            return Ping("google.com") || Ping("vendor.example");
        }

        /// <summary>
        /// Returns true only on an echo reply within 2000 ms. A PingException, for example from a
        /// name that cannot be resolved, is absorbed and gives false, while other exception types
        /// still propagate.
        /// </summary>
        private static bool Ping(string address)
        {
            if (string.IsNullOrEmpty(address))
                return false;

            try
            {
                using Ping ping = new Ping();
                return ping.Send(address, 2000)?.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Ignorer les exceptions
            }
            return false;
        }

        /// <summary>
        /// Maps each session action to its route; an action not listed gives an empty string, so
        /// Session would post to the bare base address.
        /// </summary>
        public static string GetSessionRequest(SessionAction action)
        {
            switch (action)
            {
                case SessionAction.SignInSession:
                    return "/v2/session/signIn";
                case SessionAction.SignOutSession:
                    return "/v2/session/signOut";
                case SessionAction.CheckSession:
                    return "/v2/session/check";
                case SessionAction.SignInDevice:
                    return "/v2/device/signIn";
                case SessionAction.SignOutDevice:
                    return "/v2/device/signOut";
            }

            return String.Empty;
        }
        /// <summary>
        /// Maps a license action to the final segment of its route; an unlisted action gives an
        /// empty segment.
        /// </summary>
        public static string GetCryptlexRequest(CryptlexAction cryptlexRequest)
        {
            switch (cryptlexRequest)
            {
                case CryptlexAction.DeactivateLicense:
                    return "DeactivateLicense";
                case CryptlexAction.IsLicenseActivated:
                    return "IsLicenseActivated";
            }

            return String.Empty;
        }

        public static bool StartWatcher()
        {
            return StartWatcherInternal();
        }

        /// <summary>
        /// Returns true only when it actually launched the watcher. It returns false when a pipe
        /// server already answers, when the executable is absent, or when the start throws.
        /// </summary>
        private static bool StartWatcherInternal()
        {
            // Probing first keeps a second watcher from being launched while one is already
            // listening.
            if (IsWatcherRunning())
            {
                return false;
            }

            try
            {
                string watcherPath = GetWatcherPath();
                if (string.IsNullOrEmpty(watcherPath) || !File.Exists(watcherPath))
                {
                    return false;
                }

                var psi = new ProcessStartInfo();
                psi.FileName = watcherPath;
                // Shell execute is turned off because output redirection requires it, and no
                // window is created, so the watcher starts hidden.
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;

                // Success means only that a process object was returned; it does not wait for the
                // watcher to open its pipe.
                return Process.Start(psi) is not null;
            }
            catch
            {
                // Ignorer les exceptions
            }
            return false;
        }

        /// <summary>
        /// Builds the expected watcher location under the common program files folder, in a vendor
        /// folder and then a folder named like the executable.
        /// </summary>
        private static string GetWatcherPath()
        {
            string exeName = "CZMLicenseWatcher.exe";

            // de toute manière le watcher est en install machine
            string commonProgramFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            if (!Environment.Is64BitOperatingSystem)
            {
                // On a 32-bit system every occurrence of the text "Program Files" is removed from
                // the folder path before the parts are combined.
                commonProgramFilesPath = commonProgramFilesPath.Replace("Program Files", string.Empty);
            }

            return Path.Combine(commonProgramFilesPath, "Welvidex", exeName, exeName);
        }

        /// <summary>
        /// Counts the watcher as running when a pipe server accepts the connection and the message
        /// is written; no reply is read.
        /// </summary>
        private static bool IsWatcherRunning()
        {
            return SendToWatcherPipe("IS_ALIVE");
        }
        /// <summary>
        /// When no watcher was running and the launch succeeds, that fresh start is enough.
        /// Otherwise, either because one is already running or because the launch failed, a
        /// REINITIALIZE command is sent and its delivery result returned.
        /// </summary>
        public static bool ReinitializeWatcher()
        {
            if (StartWatcherInternal())
            {
                return true;
            }
            return SendToWatcherPipe("REINITIALIZE");
        }

        public void RegisterProcessId()
        {
            // Short-circuit order matters: once registered, no further message is sent. When
            // processId is empty, the message becomes just the prefix with nothing after the
            // colon.
            if (!processIdRegistered && SendToWatcherPipe("REGISTER_PROCESS:" + processId))
            {
                processIdRegistered = true;
            }
        }

        /// <summary>
        /// Connects to the per-user watcher pipe, writes one line and reports whether it was
        /// written. It blocks the caller for up to the 5-second connect timeout.
        /// </summary>
        private static bool SendToWatcherPipe(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            // Written by the worker thread and read only after Join, so the caller sees the final
            // value.
            bool sent = false;
            Thread thread = new Thread(() =>
            {
                // The pipe name ends with the current user name, so each signed-in user talks only
                // to a watcher listening under that user's name on the local machine.
                using (NamedPipeClientStream pipeClient = new NamedPipeClientStream(".", "WelvidexCZM_LicenseWatcher_" + Environment.UserName, PipeDirection.InOut))
                {
                    try
                    {
                        pipeClient.Connect(5000);           // timeout de connexion: 5sec
                        using (StreamWriter writer = new StreamWriter(pipeClient) { AutoFlush = true })
                        {
                            // WriteLine appends a newline, so the watcher can read each command as
                            // one line; AutoFlush pushes it out before the writer is disposed.
                            writer.WriteLine(message);
                        }
                        sent = true;
                    }
                    catch
                    {
                        // Ignorer les exceptions
                    }
                }
            });

            // The single-threaded apartment applies only to this worker thread, not to the caller.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Join makes the method synchronous: the result is returned only after the connect
            // attempt has succeeded, timed out or failed.
            thread.Join();                                  // attendre que le thread se termine

            return sent;
        }
    }
}
