/*
 * Staff queries and actions on customer accounts. Two GETs list the existing customer accounts and
 * the pending registration requests. A PUT removes one pending registration by its id. The
 * injected local storage and serializer settings are stored but not used by these calls, so each
 * result comes straight from the server.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Staff.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Staff.UserAccount
{
    public class CustomerAccountService : ICustomerAccountService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;
        public CustomerAccountService(HttpClient httpClient, ILocalStorageTimeSensitiveService localStorage, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public async Task<IList<UserAccountInfoModel>> GetCustomerUserAccountInfosAsync()
        {
            var url = $"staff/useraccount/customeraccount/accounts";

            // The list is returned without caching, so each call goes to the server again.
            var data = await _httpClient.GetJsonExtAsync<IList<UserAccountInfoModel>>(url);

            return data;
        }

        public async Task<IList<PendingUserAccountRequestModel>> GetPendingUserAccountRegistrationRequestsAsync()
        {
            var url = $"staff/useraccount/customeraccount/registrations";

            var data = await _httpClient.GetJsonExtAsync<IList<PendingUserAccountRequestModel>>(url);

            return data;
        }

        public async Task RemovePendingAccountRegistrationAsync(Guid userAccountRequestId)
        {
            var url = $"staff/useraccount/customeraccount/remove";

            // The id is wrapped in a body model rather than placed in the URL, so the server reads
            // it from the PUT body.
            var req = new PendingUserAccountRequestIdModel()
            {
                UserAccountRequestId = userAccountRequestId
            };

            // The request returns no value, so the caller only learns of a failure if the adapter
            // signals one.
            await _httpClient.PutJsonExtAsync(url, req);
        }
    }
}
