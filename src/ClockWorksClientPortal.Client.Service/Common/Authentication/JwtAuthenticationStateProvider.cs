/*
 * Supplies Blazor's authentication state from a JWT kept in local storage under "web_accessToken"
 * and sets the shared HttpClient's bearer header to match. A missing, unreadable or expired token
 * is treated as anonymous, and a token close to expiry starts a background renewal. Login, logout
 * and renewal push new state to subscribers through NotifyAuthenticationStateChanged. Both places
 * that build a principal use the same claim mapping, so a change to one must be made in the other.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication
{
    public class JwtAuthenticationStateProvider : AuthenticationStateProvider
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public JwtAuthenticationStateProvider(HttpClient httpClient,
            ILocalStorageTimeSensitiveService localStorage,
            JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;

            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public  override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var savedToken = await _localStorage.GetItemAsync<string>("web_accessToken");

            Console.WriteLine($"web_accessToken present = {!string.IsNullOrWhiteSpace(savedToken)}");

            // A ClaimsIdentity built without an authentication type reports IsAuthenticated as
            // false, which is how every anonymous state in this class is expressed.
            if (string.IsNullOrWhiteSpace(savedToken))
                return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));

            var securityToken = savedToken.GetSecurityToken();

            if (securityToken == null || DateTime.UtcNow >= securityToken.ValidTo)
            {
                return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
            }

            Console.WriteLine("web_accessToken is valid");

            if (securityToken.ValidTo <= DateTime.UtcNow.AddMinutes(25))
            {
                // Renewal starts once 25 minutes or less remain: a token expiring in 20 minutes
                // triggers it, and one expiring in 30 does not. The call is not awaited, so this
                // method returns the current token's state right away and the renewed state
                // arrives later as a change notification.
                RenewWebAccessTokenAsync();
            }

            // Every later request through the shared HttpClient carries this token.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", savedToken);

            var claims = securityToken.Claims;

            foreach (var cl in securityToken.Claims)
            {
                Console.WriteLine("User claim: " + cl.Type + "=" + cl.Value);
            }

            foreach (var cl in securityToken.Claims.Where(c => c.Type == "role"))
            {
                Console.WriteLine("User role: " + cl.Value);
            }

            // The token's auth_type claim becomes the authentication type, falling back to Bearer.
            // Mapping unique_name and role makes Identity.Name and IsInRole read those claims.
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(claims, claims.FirstOrDefault(c => c.Type == "auth_type")?.Value ?? "Bearer", "unique_name", "role")));
        }

        public void MarkUserAsAuthenticated(string token)
        {
            // This only publishes the new state; the HttpClient header is left for callers or the
            // next GetAuthenticationStateAsync to set.
            UpdateAuthenticationState(token);
        }
   

        public void MarkUserAsLoggedOut()
        {
            _httpClient.DefaultRequestHeaders.Authorization = null;

            var authState = Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity())));
            NotifyAuthenticationStateChanged(authState);
        }

        private async Task RenewWebAccessTokenAsync()
        {
            var webAccessTokenResult = await _httpClient.GetJsonExtAsync<RenewWebAppAccessTokenResult>("authentication/renewaccesstoken", _jsonSerializerSettings);

            // Only a successful result with a nonblank token is kept, replacing the saved token so
            // later state reads pick it up. Otherwise the current token stays in use until it
            // expires.
            if (webAccessTokenResult.IsSuccess && !string.IsNullOrWhiteSpace(webAccessTokenResult.WebAppAccessToken))
            {
                await _localStorage.SetItemAsync("web_accessToken", webAccessTokenResult.WebAppAccessToken);
                UpdateAuthenticationState(webAccessTokenResult.WebAppAccessToken);
            }
        }

        private void UpdateAuthenticationState(string token)
        {
            var securityToken = token.GetSecurityToken();

            var claims = securityToken.Claims;
           
            Console.WriteLine("CLAIMS22::::");
            foreach (var cl in claims){
                Console.WriteLine($"{cl.Type}={cl.Value}");
            }

            var claimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(claims, securityToken.Claims.FirstOrDefault(c => c.Type == "auth_type")?.Value ?? "Bearer", "unique_name", "role"));

            var authState = Task.FromResult(new AuthenticationState(claimsPrincipal));
            NotifyAuthenticationStateChanged(authState);
        }
    }
}
