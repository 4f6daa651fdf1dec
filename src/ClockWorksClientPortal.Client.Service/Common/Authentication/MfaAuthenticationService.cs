using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication
{
    /// <summary>
    /// MFA step of sign-in. The token in local storage first grants MFA access only. A successful
    /// verification replaces it with a token for web pages.
    /// </summary>
    public class MfaAuthenticationService : IMfaAuthenticationService
    {
        private readonly HttpClient _httpClient;
        private readonly AuthenticationStateProvider _authenticationStateProvider;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public MfaAuthenticationService(HttpClient httpClient,
            AuthenticationStateProvider authenticationStateProvider,
            ILocalStorageTimeSensitiveService localStorage,
            JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _authenticationStateProvider = authenticationStateProvider;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public async Task<bool> TrySendMfaCodeAsync(eMfaNotificationMethodModel notificationMethod)
        {
            // "web_accessToken" is the same key that VerifyMfaCodeAsync reads and later
            // overwrites.
            var mfaOnlyAccessToken = await _localStorage.GetItemAsync<string>("web_accessToken");

            // With a missing or blank token no request is sent. The casts below throw if the
            // registered provider is not a JwtAuthenticationStateProvider.
            if (string.IsNullOrWhiteSpace(mfaOnlyAccessToken))
                return false;

            ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(mfaOnlyAccessToken); // We mark user as having Mfa access.
            // DefaultRequestHeaders applies to every later request made through this HttpClient,
            // not just the next one.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", mfaOnlyAccessToken); // This serves as authentication header in each request.

            return await _httpClient.PostJsonExtAsync<bool>("common/authentication/mfanotification/trysendmfacode", new SendMfaNotificationCodeReqModel { NotificationMethod = notificationMethod }, _jsonSerializerSettings);
        }

        public async Task<MfaCodeVerificationResultModel> VerifyMfaCodeAsync(VerifyMfaCodeReqModel verifyCodeRequest)
        {
            // A null request gives a null code, which is still sent. Only the code is copied into
            // the outgoing model.
            var verificationCode = verifyCodeRequest?.VerificationCode;
            var mfaOnlyAccessToken = await _localStorage.GetItemAsync<string>("web_accessToken");

            // Returns a failed result without contacting the server.
            if (string.IsNullOrWhiteSpace(mfaOnlyAccessToken))
                return new MfaCodeVerificationResultModel { Result = eUserAuthenticationResultTypeModel.Failed_InvalidCredentials };

            ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(mfaOnlyAccessToken); // We mark user as having Mfa access.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", mfaOnlyAccessToken); // This serves as authentication header in each request.
            var mfaResult = await _httpClient.PostJsonExtAsync<MfaCodeVerificationResultModel>("common/authentication/mfanotification/verifymfacode", new VerifyMfaCodeReqModel { VerificationCode = verificationCode }, _jsonSerializerSettings);

            if(mfaResult.Result == eUserAuthenticationResultTypeModel.Success)
            {
                await _localStorage.SetItemAsync("web_accessToken", mfaResult.AccessToken);
                ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(mfaResult.AccessToken); // We mark user as properly authenticated with next access token which only allows him to access web pages.
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", mfaResult.AccessToken); // This serves as authentication header in each request.
            }
            else if(mfaResult.Result == eUserAuthenticationResultTypeModel.Failed_UserBlocked && !string.IsNullOrWhiteSpace(mfaResult.AccessToken)) // User is blocked and has an access token.
            {
                // A blocked user who still receives a token gets it stored and applied the same
                // way as on success. Any other result leaves the MFA-only token in storage and in
                // the header.
                await _localStorage.SetItemAsync("web_accessToken", mfaResult.AccessToken);
                ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(mfaResult.AccessToken); // We mark user as properly authenticated with next access token which only allows him to access web pages.
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", mfaResult.AccessToken); // This serves as authentication header in each request.
            }

            // Returned for every outcome, so the caller must check Result.
            return mfaResult;
        }
    }
}
