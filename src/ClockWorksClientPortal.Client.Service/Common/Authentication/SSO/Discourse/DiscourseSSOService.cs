/*
 * Passes a Discourse single sign-on payload and signature to the portal's API and returns the
 * server's verdict.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Common.SSO.Discourse;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication.SSO.Discourse
{
    public class DiscourseSSOService : IDiscourseSSOService
    {
        /// <summary>
        /// Requests go through this shared HttpClient, so its base address and any bearer header
        /// set during authentication apply here too.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly AuthenticationStateProvider _authenticationStateProvider;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public DiscourseSSOService(HttpClient httpClient,
            AuthenticationStateProvider authenticationStateProvider,
            ILocalStorageTimeSensitiveService localStorage,
            JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _authenticationStateProvider = authenticationStateProvider;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        /// <summary>
        /// Both values are sent unchanged in a JSON body. Because ignoreExceptions keeps its
        /// default of false, a 401 throws InvalidCredentialException and any other non-success
        /// status throws HttpRequestExtendedException.
        /// </summary>
        public async Task<TryAuthenticateDiscourseResultModel> TryAuthenticate(string payload,
            string sig)
            => await _httpClient.PostJsonExtAsync<TryAuthenticateDiscourseResultModel>("common/auth/sso/discourse/tryauthenticate", new TryAuthenticateDiscourseRequestModel() { Payload = payload, Sig = sig }, _jsonSerializerSettings);

    }
}
