/*
 * Handles sign-in and sign-out for the client. Login posts the credentials to the server's
 * bearer-token endpoint and reads back a result code and an access token. For an accepted code
 * that comes with a token, it does three things in order: saves the token in time-sensitive local
 * storage under "web_accessToken", marks the user authenticated on the JWT state provider, and
 * sets the token as the Bearer header on the shared HttpClient. Logout undoes the same three
 * things. The injected AuthenticationStateProvider must really be a
 * JwtAuthenticationStateProvider, because every path casts it to that type.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly HttpClient _httpClient;
        private readonly AuthenticationStateProvider _authenticationStateProvider;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public AuthenticationService(HttpClient httpClient, AuthenticationStateProvider authenticationStateProvider, ILocalStorageTimeSensitiveService localStorage, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _authenticationStateProvider = authenticationStateProvider;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public async Task<LoginResult> LoginAsync(LoginModel loginModel)
        {
            string url = $"common/authentication/bearertoken/tryauthenticate";
            // The result's Result property is read straight away without a null check, so the
            // adapter must return a LoginResult object here.
            var loginResult = await _httpClient.PostJsonExtAsync<LoginResult>(url, loginModel, _jsonSerializerSettings);
            System.Console.WriteLine($"Auth login result={loginResult.Result}");
            // Three result codes accept the token: Success, UserAccountIsRequired and
            // UserAccountIsPending, and each also needs a non-blank token. Any other code, or a
            // blank token, leaves the stored token, the auth state and the header as they were.
            if (loginResult.Result == eUserAuthenticationResultTypeModel.Success
                && !string.IsNullOrWhiteSpace(loginResult.AccessToken))
            {
                // Because the header goes on DefaultRequestHeaders, every later request through
                // this same HttpClient instance carries the new token.
                await _localStorage.SetItemAsync("web_accessToken", loginResult.AccessToken);
                ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(loginResult.AccessToken);
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResult.AccessToken);
                return loginResult;
            }
            else if (loginResult.Result == eUserAuthenticationResultTypeModel.UserAccountIsRequired
                && !string.IsNullOrWhiteSpace(loginResult.AccessToken))
            {
                await _localStorage.SetItemAsync("web_accessToken", loginResult.AccessToken);
                ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(loginResult.AccessToken);
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResult.AccessToken);
            }
            else if (loginResult.Result == eUserAuthenticationResultTypeModel.UserAccountIsPending
                && !string.IsNullOrWhiteSpace(loginResult.AccessToken))
            {
                await _localStorage.SetItemAsync("web_accessToken", loginResult.AccessToken);
                ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(loginResult.AccessToken);
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResult.AccessToken);
            }

            return loginResult;
        }


        public async Task LogoutAsync()
        {
            // Removes the stored token first, then clears the auth state and the header. A later
            // page load therefore finds no token to restore.
            await _localStorage.RemoveItemAsync("web_accessToken");
            ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsLoggedOut();
            _httpClient.DefaultRequestHeaders.Authorization = null;
        }


    }
}
