/*
 * Obtains an access token and role list for the user in one of two ways. Online, it signs in
 * through MSAL against an Azure AD B2C authority; when a connectivity probe fails, it uses the
 * token and roles saved by the last online sign-in instead. The constructor wires a persistent
 * MSAL token cache so cached accounts survive restarts and silent sign-in can be tried first. Each
 * successful online sign-in writes the token with its UTC acquisition time, and the comma-joined
 * roles, to two files protected with Windows DPAPI for the current user; the offline path reads
 * them back and accepts the token for 24 hours.
 */
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Desktop;
using System;
using System.IO;
using System.Linq;
using System.Windows.Interop;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Identity.Client.Extensions.Msal;
using log4net;
using Octave.UI.SystemNotifications;
using Octave.UI.Application;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Octave.UI.Services
{
    /// <summary>
    /// Serialized to JSON and DPAPI-protected as the offline token file; AcquiredTime is stored in
    /// UTC and compared with DateTime.UtcNow.
    /// </summary>
    public class OfflineTokenData
    {
        public string Token { get; set; }
        public DateTime AcquiredTime { get; set; }
    }

    public class LoginManager : ILoginManager
    {
        private readonly StorageCreationProperties _storageProperties;
        private readonly IPublicClientApplication _publicClientApplication;
        private readonly MsalCacheHelper _cacheHelper;

        private static readonly ILog Log = LogManager.GetLogger(typeof(LoginManager));

        #region Config

        /// <summary>
        /// Static field initializers run in textual order, so these parts must stay above the
        /// values composed from them; otherwise the composed strings would be built from null.
        /// </summary>
        static string TenantName = "sampletenant";
        static string Tenant = TenantName + ".onmicrosoft.com";
        static string AzureAdB2CHostname = "identity.meters-portal.example";
        /// <summary>
        /// RedirectUri reads this once during static initialization; setting the property later
        /// does not change RedirectUri.
        /// </summary>
        public static string UriAppName { get; set; } = "smart-meters-app";

		public static string ClientId = "00000000-0000-0000-0000-000000000000";
        internal static readonly string? RedirectUri = $"https://{TenantName}.b2clogin.com/oauth2/{UriAppName}";

        public static string PolicySignUpSignIn = "B2C_1A_SIGNIN_HAMONYMOBILE";
        public static string[] ApiScopes = { $"https://{Tenant}/api/access_as_user" };

        static string AuthorityBase = $"https://{AzureAdB2CHostname}/tfp/{Tenant}/";
        /// <summary>
        /// The authority base followed by the policy name; used both when building the client and
        /// again on each silent request.
        /// </summary>
        public static string AuthoritySignUpSignIn = $"{AuthorityBase}{PolicySignUpSignIn}";

        /// <summary>
        /// Both files sit in the same per-user local application data folder as the MSAL cache
        /// created in the constructor.
        /// </summary>
        private static readonly string OfflineTokenFilePath = Path.Combine(
         Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Octave.UI", "offlineToken.json");

        private static readonly string EncryptedRoleFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Octave.UI", "encryptedRole.dat");


        #endregion

        public LoginManager()
        {
            // The cache file octave.ui.cache lives in the same Octave.UI folder as the offline
            // token and role files.
            _storageProperties = new StorageCreationPropertiesBuilder(
             "octave.ui.cache",
             Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Octave.UI")).Build();

            _publicClientApplication = PublicClientApplicationBuilder.Create(ClientId)
               .WithB2CAuthority(AuthoritySignUpSignIn)
               .WithRedirectUri(RedirectUri)
               .WithWindowsEmbeddedBrowserSupport()
              .WithLogging(LogAuthentication, LogLevel.Info, true)
               .Build();

            // Blocks until the cache helper exists; the cache has to be registered before
            // GetAccountsAsync so that accounts from earlier runs are visible to silent sign-in.
            _cacheHelper = MsalCacheHelper.CreateAsync(_storageProperties).Result;
            _cacheHelper.RegisterCache(_publicClientApplication.UserTokenCache);
        }

        public async Task<LoginResult> AuthenticateAsync(DependencyObject parent)
        {
            // IsConnected starts true and is cleared only on the offline path.
            var loginResult = new LoginResult
            {
                IsConnected = true
            };

            try
            {
                // The offline decision rests only on the probe below; MSAL is not contacted at all
                // when the probe fails.
                if (!HasInternetConnectivity())
                {
                    loginResult.IsConnected = false;
                    Log.Info("No internet connectivity detected. Attempting to load offline token.");
                    var offlineTokenData = LoadOfflineToken();
                    // Example: a token acquired 23 hours ago is accepted, one acquired 25 hours
                    // ago is not; a missing or unreadable file gives null and also falls through
                    // to the throw.
                    if (offlineTokenData != null && DateTime.UtcNow - offlineTokenData.AcquiredTime < TimeSpan.FromHours(24))
                    {
                        loginResult.Token = offlineTokenData.Token;

                        // Load roles if we have them
                        var roleData = LoadRoleEncrypted();
                        if (!string.IsNullOrEmpty(roleData))
                        {
                            // Roles were saved joined by commas, so "Admin,Reader" comes back as
                            // two entries.
                            loginResult.Roles = roleData.Split(',').ToList();
                        }
                        else
                        {
                            Log.Warn("Offline role data not found.");
                        }

                        Log.Info("Using offline token and roles.");
                        return loginResult;
                    }
                    else
                    {
                        throw new System.Exception("No valid offline token available or offline token expired.");
                    }
                }

                var accounts = await _publicClientApplication.GetAccountsAsync();

                Microsoft.Identity.Client.AuthenticationResult? result = null;
                bool isAuthenticated = false;
                // Silent acquisition uses only the first cached account; with no cached account,
                // the user goes straight to the interactive prompt.
                if (accounts.Any())
                {
                    try
                    {
                        result = await _publicClientApplication.AcquireTokenSilent(ApiScopes, accounts.First())
                            .WithB2CAuthority(AuthoritySignUpSignIn)
                            .ExecuteAsync();
                        isAuthenticated = result.AccessToken != null;
                    }
                    catch (MsalUiRequiredException ex)
                    {
                        // Log the failure
                        Log.Error("Silent token acquisition failed. Falling back to interactive.", ex);
                        // The interactive window is parented to the WPF window that contains
                        // parent, found through its Win32 handle.
                        result = await _publicClientApplication.AcquireTokenInteractive(ApiScopes)
                            .WithParentActivityOrWindow(new WindowInteropHelper(Window.GetWindow(parent)).Handle)
                            .ExecuteAsync();

                        isAuthenticated = result.AccessToken != null;
                    }
                }
                else
                {
                    result = await _publicClientApplication.AcquireTokenInteractive(ApiScopes)
                        .WithParentActivityOrWindow(new WindowInteropHelper(Window.GetWindow(parent)).Handle)
                        .ExecuteAsync();
                    isAuthenticated = result.AccessToken != null;
                }
                if (isAuthenticated)
                {
                    // Identity fields come from the MSAL account, while roles are read from the
                    // access token's own claims.
                    loginResult.UserId = result.Account.HomeAccountId.ObjectId;
                    loginResult.Token = result.AccessToken;
                    loginResult.UserName = result.Account.Username;
                    var tokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
                    var jwtToken = tokenHandler.ReadJwtToken(result.AccessToken);
                    // Each extension_Role claim may hold several roles separated by spaces; for
                    // example, a value "Admin Reader" yields Admin and Reader, and all such claims
                    // are flattened into one list.
                    loginResult.Roles = jwtToken.Claims
                        .Where(claim => claim.Type == "extension_Role")
                        .SelectMany(claim => claim.Value.Split(' '))
                        .ToList();
                    // Saved with the current UTC time, which restarts the 24-hour offline window;
                    // a failed save is only logged.
                    SaveOfflineToken(new OfflineTokenData { Token = result.AccessToken, AcquiredTime = DateTime.UtcNow });
                    // When there are no roles, the role file is overwritten with an empty list, so
                    // offline sign-in matches the last online sign-in.
                    if (loginResult.Roles.Any())
                    {
                        var rolePayload = string.Join(",", loginResult.Roles);
                        SaveRoleEncrypted(rolePayload);
                    }
                    else
                    {
                        SaveRoleEncrypted(string.Empty);
                    }
                }
                else
                {
                    Log.Debug("Authentication failed without exception.");
                    // Thrown when MSAL returned a result without an access token.
                    throw new Exception("Authentication failed without exception.");
                }

                return loginResult;
            }
            catch (Exception ex)
            {
                // Every failure, offline or online, is logged here and rethrown unchanged for the
                // retry logic.
                Log.Error("Authentication error", ex);
                throw;
            }
        }

        /// <summary>
        /// Treats any exception while opening a stream to the fixed URL, such as a DNS, proxy or
        /// HTTP error, as no connectivity; the response body is never read.
        /// </summary>
        private bool HasInternetConnectivity()
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://clients3.google.com/generate_204"))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        private void SaveOfflineToken(OfflineTokenData data)
        {
            try
            {
                var json = JsonConvert.SerializeObject(data);
                var plainBytes = Encoding.UTF8.GetBytes(json);
                // CurrentUser scope means only the same Windows user account can unprotect the
                // file.
                var encryptedBytes = ProtectedData.Protect(plainBytes, null, DataProtectionScope.CurrentUser);
                // Creates the Octave.UI folder if needed, because WriteAllBytes does not create
                // directories.
                Directory.CreateDirectory(Path.GetDirectoryName(OfflineTokenFilePath));
                File.WriteAllBytes(OfflineTokenFilePath, encryptedBytes);
                Log.Info("Offline token saved.");
            }
            catch (Exception ex)
            {
                // Swallowed so that a failed save never fails an otherwise successful sign-in.
                Log.Error("Failed to save offline token.", ex);
            }
        }

        /// <summary>
        /// Returns null when the file is missing, cannot be unprotected for this user, or holds
        /// unreadable JSON.
        /// </summary>
        private OfflineTokenData? LoadOfflineToken()
        {
            try
            {
                if (File.Exists(OfflineTokenFilePath))
                {
                    var encryptedBytes = File.ReadAllBytes(OfflineTokenFilePath);
                    var plainBytes = ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.CurrentUser);
                    var json = Encoding.UTF8.GetString(plainBytes);
                    return JsonConvert.DeserializeObject<OfflineTokenData>(json);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load offline token.", ex);
            }

            return null;
        }

        /// <summary>
        /// Uses the same DPAPI scheme and folder as the token file, but the payload is raw UTF-8
        /// text rather than JSON.
        /// </summary>
        private void SaveRoleEncrypted(string roles)
        {
            try
            {
                var plainBytes = Encoding.UTF8.GetBytes(roles);
                var encryptedBytes = ProtectedData.Protect(plainBytes, null, DataProtectionScope.CurrentUser);
                Directory.CreateDirectory(Path.GetDirectoryName(EncryptedRoleFilePath));
                File.WriteAllBytes(EncryptedRoleFilePath, encryptedBytes);
                Log.Info("Roles saved encrypted to disk.");
            }
            catch (Exception ex)
            {
                Log.Error("Failed to save encrypted roles.", ex);
            }
        }

        /// <summary>
        /// Returns null if the file is absent or cannot be decrypted, and an empty string after a
        /// sign-in with no roles; the caller treats both as no roles.
        /// </summary>
        private string? LoadRoleEncrypted()
        {
            try
            {
                if (File.Exists(EncryptedRoleFilePath))
                {
                    var encryptedBytes = File.ReadAllBytes(EncryptedRoleFilePath);
                    var plainBytes = ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.CurrentUser);
                    return Encoding.UTF8.GetString(plainBytes);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load encrypted roles.", ex);
            }

            return null;
        }


        private static void LogAuthentication(LogLevel level, string message, bool containsPii)
        {
        }
    }
}
