/*
 * Gives every service test the same wiring: a recording handler behind one HttpClient, a
 * time-sensitive store over Blazored's localStorage, and a JWT authentication state provider
 * sharing both. It also offers helpers to read the last request and to mint tokens. xUnit builds a
 * new instance for each test, so each test starts with its own handler and request log.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using Blazored.LocalStorage;
using ClockWorksClientPortal.Stubs;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.LocalStorage;
using Newtonsoft.Json;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    /// <summary>
    /// Joins the services as the portal app does: one HttpClient, Blazored's localStorage over the browser stand-in, the JWT state provider.
    /// </summary>
    public abstract class ServiceTest
    {
        protected readonly RecordingHandler Handler = new RecordingHandler();
        protected readonly HttpClient Http;
        protected readonly JsonSerializerSettings Settings = new JsonSerializerSettings();
        protected readonly LocalStorageTimeSensitiveService Storage;
        protected readonly JwtAuthenticationStateProvider AuthState;
        protected AuthenticationState Notified;

        protected ServiceTest()
        {
            Http = new HttpClient(Handler) { BaseAddress = new Uri("http://portal.test/") };
            // BrowserLocalStorage is registered as the IJSRuntime that Blazored's localStorage
            // calls into, so the storage runs without a browser.
            var services = new ServiceCollection().AddBlazoredLocalStorage().AddSingleton<IJSRuntime, BrowserLocalStorage>();
            Storage = new LocalStorageTimeSensitiveService(services.BuildServiceProvider().GetRequiredService<ILocalStorageService>());
            AuthState = new JwtAuthenticationStateProvider(Http, Storage, Settings);
            // Keeps the latest state the provider announces, so a test can read what was last
            // notified.
            AuthState.AuthenticationStateChanged += state => Notified = state.Result;
        }

        /// <summary>
        /// Throws when no request has been sent yet, since Enumerable.Last needs a non-empty list.
        /// </summary>
        protected (string Method, string PathAndQuery, string Body) Last
        {
            get
            {
                var request = Handler.Requests.Last();
                return (request.Method.Method, request.PathAndQuery, request.Body);
            }
        }

        protected static string Token(TimeSpan lifetime, params string[] roles)
        {
            var claims = roles.Select(role => new Claim("role", role)).Append(new Claim("unique_name", "ann@example.com"));
            // No signing credentials are given, so the token is unsigned; a negative lifetime
            // yields a token that has already expired.
            return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims, expires: DateTime.UtcNow.Add(lifetime)));
        }
    }
}
