/*
 * Sends account-registration requests to the server. One creates a request from a model built from
 * a URL, one creates a request from a plain model, and one asks for the email-verification message
 * to be sent again. All three post JSON with the injected serializer settings. Only the two create
 * calls return a result to the caller.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Customer
{
    public class UserAccountRequestService : IUserAccountRequestService
    {
        private readonly HttpClient _httpClient;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public UserAccountRequestService(HttpClient httpClient, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        /// <summary>
        /// The model is posted as-is, and the server's CreateUserAccountRequestResultModel is
        /// returned unchanged.
        /// </summary>
        public async Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestFromUrlAsync(CreateAccountRequestFromUrlModel model)
            => await _httpClient.PostJsonExtAsync<CreateUserAccountRequestResultModel>(
                    "user/useraccount/useraccountrequest/createuseraccountrequestfromurl", model, _jsonSerializerSettings);


        /// <summary>
        /// This is the same flow as the from-URL variant, posting to the plain
        /// createuseraccountrequest endpoint.
        /// </summary>
        public async Task<CreateUserAccountRequestResultModel> CreateUserAccountRequestAsync(CreateAccountRequestModel model) 
            => await _httpClient.PostJsonExtAsync<CreateUserAccountRequestResultModel>(
                    "user/useraccount/useraccountrequest/createuseraccountrequest", model, _jsonSerializerSettings);



        /// <summary>
        /// userAccountRegistrationId is sent as UserAccountRequestId. redirectUri travels with it,
        /// presumably to land in the new verification message.
        /// </summary>
        public async Task ResendCreateUserAccountEmailVerificationNotificationAsync(Guid userAccountRegistrationId, string redirectUri)
        {
            var url = $"user/useraccount/useraccountrequest/resendemailverification";
            var request = new ResendEmailVerificationRequestModel
            {
                UserAccountRequestId = userAccountRegistrationId,
                RedirectUri = redirectUri
            };

            // The response is deserialized as the request model type and thrown away, so the
            // caller gets no result back.
            await _httpClient.PostJsonExtAsync<ResendEmailVerificationRequestModel>(url, request, _jsonSerializerSettings);
        }
    }
}
