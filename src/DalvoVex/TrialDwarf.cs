/*
 * Sends trial requests to a server and reports whether the server accepted them. Register and
 * Validate block on the private TrialRequest through the single shared instance. TrialRequest
 * posts the email, plus the code when validating, as JSON to url followed by "/RequestTrial" or
 * "/ValidateTrial", then reads the reply into a Response. Bad input, a non-2xx status, an
 * unreadable reply or any exception yields false rather than throwing.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace DalvoVex
{
    public class TrialDwarf
    {
        private TrialDwarf() { }

        /// <summary>
        /// Created on the first read of TheOneAndOnly and reused by every later call.
        /// </summary>
        private static TrialDwarf oneLittleDwarf;
        public static TrialDwarf TheOneAndOnly {
            get {
                if (oneLittleDwarf == null) {
                    oneLittleDwarf = new TrialDwarf();
                }
                return oneLittleDwarf;
            }
        }

        private async Task<bool> TrialRequest(string url, string clientEmail, bool validateClient = false, string trialCode = null) {
            // Input is rejected before any network use: url and email must be non-empty and the
            // email must contain '@', so "a@b" passes and "ab" returns false.
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(clientEmail) || !clientEmail.Contains('@')) {
                return false;
            }

            if (validateClient && string.IsNullOrEmpty(trialCode)) {
                return false;
            }

            HttpClient client = new HttpClient();
            string action = "";
            try {
                object encodedJson = null;
                if (validateClient) {
                    encodedJson = new { Email = clientEmail, TheCode = trialCode };
                    action = "ValidateTrial";
                } else {
                    encodedJson = new { Email = clientEmail };
                    action = "RequestTrial";
                }

                string jsonString = JsonConvert.SerializeObject(encodedJson);
                HttpContent json = new StringContent(jsonString, Encoding.UTF8, "application/json");
                // For url "base" and validation, the post goes to "base/ValidateTrial".
                var response = await client.PostAsync(url + "/" + action, json).ConfigureAwait(false);
                if (response.IsSuccessStatusCode) {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    var status = JsonConvert.DeserializeObject<Response>(responseBody);
                    // A 2xx status alone is not enough: the body must also parse and carry success
                    // true, and a null deserialization result counts as failure.
                    return status != null && status.success;
                } else {
                    Console.WriteLine("Failed to read the server response.\nAction: " + action + "\nResponse Status Code: " + response.StatusCode.ToString());
                    return false;
                }
            } catch (Exception ex) {
                Console.WriteLine("Failed to read the server response.\nAction: " + action + "\nException Message: " + ex.Message);
                return false;
            } finally {
                client.Dispose();
            }
        }

        public static bool Register(string url, string clientEmail) {
            return TheOneAndOnly.TrialRequest(url, clientEmail).Result;
        }

        public static bool Validate(string url, string clientEmail, string trialCode) {
            return TheOneAndOnly.TrialRequest(url, clientEmail, true, trialCode).Result;
        }
    }
}
