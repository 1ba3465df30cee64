/*
 * Client for a web service that logs in with a username and password to get a bearer token, then
 * posts running-process lists and process-end notices tied to the UMN value. Authenticate stores
 * the URL and credentials, which PrepareForRequest reuses on every request to log in again when no
 * token is held or the token is six or more hours old. Requests go ahead only when a token and a
 * non-blank UMN are both present. GetInstance hands out one shared object, and Reset drops it so
 * the next call starts with empty state.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
namespace WelbeRa
{
	internal class NamedUserServiceClient
	{
		/// <summary>
		/// Created lazily by GetInstance; after Reset the next GetInstance builds a new object with
		/// empty URL, credentials, token and UMN.
		/// </summary>
		private static NamedUserServiceClient singleInstance;
		private string umn = string.Empty;
		private string url = string.Empty;
		private string username = string.Empty;
		private string password = string.Empty;

		/// <summary>
		/// The whole login response body is kept as the token; any non-blank value counts as
		/// authenticated.
		/// </summary>
		private string accessToken = string.Empty;
		public string UMN { 
			get { return umn; }
			set { umn = value; }
		}
		public bool IsAuthenticated
		{
			get { return !string.IsNullOrWhiteSpace(accessToken); }
		}

		/// <summary>
		/// Local clock time of the last successful login, compared by RenewAuthentication.
		/// </summary>
		private DateTime lastAuthenticationTime;

		private const string licenseRoute = "/v2/License/";

		private NamedUserServiceClient() {
			
		
		}

		public static NamedUserServiceClient GetInstance() {

			if (singleInstance == null) {
				singleInstance = new NamedUserServiceClient();
			}
				return singleInstance;
		}

		public static void Reset()
		{
			singleInstance = null;
		}

		public static void EnsureSecurityProtocol()
		{
			// Any setting other than this exact four-flag combination is overwritten with it. This
			// runs before each login and on the renewal path.
			if (ServicePointManager.SecurityProtocol != (SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13))
			{
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
			}
		}

		// Method to authenticate and store the access token
		public async Task<string?> Authenticate(string url, string username, string password)
		{
			EnsureSecurityProtocol();
			// Credentials are stored before the request, so a later PrepareForRequest can retry
			// with them even if this login fails.
			this.url = url;
			this.username = username;
			this.password = password;
			using var httpClient = new HttpClient();


			try
			{
				var requestBody = $"{{\"username\": \"{username}\", \"password\": \"{password}\"}}";
				var content = new StringContent(requestBody, Encoding.UTF8, "application/json");

				var response = await httpClient.PostAsync($"{url}/v2/auth/login", content).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					// The timestamp is set only here, so a failed login never extends the token's
					// age.
					accessToken = await (response.Content?.ReadAsStringAsync());
					lastAuthenticationTime = DateTime.Now;
					return accessToken;
				}
				else
				{
					Watcher.Log("Failed to get user token with error code: " + response.StatusCode);
					// A failed login leaves any earlier token in place, so IsAuthenticated can
					// stay true.
					return null;
				}
			}
			catch (Exception ex)
			{
				Watcher.Log("Failed to get user token with error: " + ex);
				return null;
			}


		}

		private async Task RenewAuthentication() {
			if (IsAuthenticated && !string.IsNullOrWhiteSpace(url) && !string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password))
			{
				TimeSpan timePassedSinceLastAuthentication = DateTime.Now - lastAuthenticationTime;
				// Example: 5.9 hours since login returns early; 6.0 hours triggers a new login.
				if(timePassedSinceLastAuthentication.TotalHours < 6)
					return;
				await Authenticate(url, username, password);
			}
		}

		public async Task<bool> SynchProcessIds(string[] runningProcessIds)
		{
			return await SynchProcessIdsInternal(runningProcessIds);
		}

		private async Task<bool> SynchProcessIdsInternal(string[] runningProcessIds)
		{
			// Returns false without sending anything when no token can be obtained or UMN is
			// blank.
			bool preparedForRequest = await PrepareForRequest();
			if (!preparedForRequest)
				return false;

			using (var httpClient = new HttpClient())
			{
				httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {accessToken}");

				try
				{
					// A null element in the array throws inside EscapeJsonString; the catch below
					// logs it and the method returns false.
					var requestBody = GenerateProcessIdsSynchJson(UMN, runningProcessIds);
					var content = new StringContent(requestBody, Encoding.UTF8, "application/json");
					var response = await httpClient.PostAsync(url + "/v2/License/Usage/WatchSync", content).ConfigureAwait(false);
					if (response != null && response.IsSuccessStatusCode)
					{
						return true;
					}
				}
				catch (Exception ex)
				{
					Watcher.Log("Failed to synch process ids with error: " + ex);
				}

				// Reached on a non-success status or after a caught exception.
				return false;
			}
		}
		 
		public async Task<bool> RemoveProcessId(int processId) {
			return await RemoveProcessIdInternal(processId);
			 
		}

		private async Task<bool> RemoveProcessIdInternal(int processId) {
			bool preparedForRequest = await PrepareForRequest();
			if (!preparedForRequest)
				return false;

			using (var httpClient = new HttpClient())
			{
				httpClient.DefaultRequestHeaders
 .Add("Authorization", $"Bearer {accessToken}");
				try
				{
					// The integer is written as a JSON string, e.g. 42 becomes "processId": "42".
					var requestBody = $"{{\"umn\": \"{UMN}\", \"processId\": \"{processId}\"}}";
					var content = new StringContent(requestBody, Encoding.UTF8, "application/json");
					var response = await httpClient.PostAsync(url + "/v2/License/Usage/WatchEnd", content).ConfigureAwait(false);
					if (response != null && response.IsSuccessStatusCode)
					{
						return true;
					}
				}
				catch (Exception ex)
				{
					Watcher.Log("Failed to remove process id with error: " + ex);
				} 
				return false;
			}
		}


		private async Task<bool> PrepareForRequest()
		{

			if (!IsAuthenticated)
			{
				// Without a token, a login is attempted only when all three stored values are
				// non-blank.
				if (string.IsNullOrWhiteSpace(url) || string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
				{
					return false;
				}

				await Authenticate(url, username, password);
			}
			else
			{
				await RenewAuthentication();
				EnsureSecurityProtocol();
			}
				
			return IsAuthenticated && !string.IsNullOrWhiteSpace(UMN);
		}

		private static string GenerateProcessIdsSynchJson(string umn, string[] runningProcessIds) {

			string jsonString = "{\"umn\": \"" + EscapeJsonString(umn) + "\", \"runningProcessIds\" : [";

			// Example: umn "A" with ids ["1","2"] gives {"umn": "A", "runningProcessIds" :
			// [{"processId": "1"},\n{"processId": "2"}\n]}; an empty array gives an empty list.
			for (int i = 0; i < runningProcessIds.Length; i++)
			{
				jsonString += "{\"processId\": \"" + EscapeJsonString(runningProcessIds[i]) + "\"}";
				if (i < runningProcessIds.Length - 1)
				{
					jsonString += ",";
				}
				jsonString += "\n";
			}
			jsonString += "]}";


			return jsonString;
		}

		internal static string EscapeJsonString(string value)
		{
			// Only double quotes are changed, each becoming a backslash followed by the quote.
			return value.Replace("\"", "\\\"");
		}
	}
}
