/*
 * Creates a student user account for a given user id. Instead of a bearer token, it authorizes the
 * request with a hash context issued by the server: a hash id, the hash itself, the time it was
 * issued, and a fixed usage value of "EmailVerification". These values are written into the shared
 * HttpClient's default headers before the post. Any failure is logged and reported as null.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Customer.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Customer
{
    public class CreateAccountService : ICreateAccountService
    {
        private readonly HttpClient _httpClient;
        private readonly JsonSerializerSettings _jsonSerializerSettings;
        public CreateAccountService(HttpClient httpClient, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public async Task<Guid?> CreateUserAccountAsync(HashContextModel hashContext, Guid userId)
        {
            // These headers go on DefaultRequestHeaders and are not removed after the call. They
            // remain on this HttpClient, and Authorization now holds "ServerSecretHash" instead of
            // any earlier Bearer value.
            var headers = _httpClient.DefaultRequestHeaders;
            headers.AddHeaderOrReplaceIfExists("Authorization", "ServerSecretHash");
            headers.AddHeaderOrReplaceIfExists("hashId", hashContext.HashId);
            headers.AddHeaderOrReplaceIfExists("serverHash", hashContext.Hash);
            headers.AddHeaderOrReplaceIfExists("hashIssuedDateTime", hashContext.HashDateStr);
            headers.AddHeaderOrReplaceIfExists("hashUsage", "EmailVerification");

            try
            {

                var url = $"user/useraccount/createaccount/createstudentuseraccount";
                var req = new CreateAccountModel
                {
                    UserId = userId
                };
                var data = await _httpClient.PostJsonExtAsync<Guid?>(url, req, _jsonSerializerSettings);
                return data;
            }
            catch (Exception e)
            {
                Console.WriteLine("create account error: " + e.ToString());
            }

            return null;
        }
    }
}
