/*
 * Sends three kinds of veteran contact forms to the server: contact-us, request-for-quote and
 * alert sign-up. Each one posts its request to its own endpoint. Every endpoint answers with a
 * VetContactUsResultModel, which is reduced to a single true or false.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.Veterans;
using MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using Newtonsoft.Json;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Customer.Veterans
{
    public class VetContactRequestFromUserService : IVetContactRequestFromUserService
    {
        private readonly HttpClient _httpClient;

        public VetContactRequestFromUserService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<bool> ContactUsAsync(VetContactUsRequestModel req)
        {
            var url = $"user/va/VetContactRequestFromUser/contactus";
            var ret = await _httpClient.PostJsonExtAsync<VetContactUsResultModel>(url, req);
            // A null response or IsSuccess = false both give false. Only an explicit success gives
            // true.
            if (ret?.IsSuccess ?? false)
            {
                return true;
            }
            return false;
        }

        public async Task<bool> SendRequestForQuoteAsync(VetQuoteRequestModel req)
        {
            var url = $"user/va/VetContactRequestFromUser/quote";
            // This reads the same VetContactUsResultModel type as contact-us, so all three forms
            // share one success check.
            var ret = await _httpClient.PostJsonExtAsync<VetContactUsResultModel>(url, req);
            if (ret?.IsSuccess ?? false)
            {
                return true;
            }
            return false;
        }

        public async Task<bool> SignupForAlertsAsync(VetSignupForAlertsRequestModel req)
        {
            var url = $"user/va/VetContactRequestFromUser/signup";
            // Sign-up follows the same pattern. The caller sees only the boolean, never the
            // response details.
            var ret = await _httpClient.PostJsonExtAsync<VetContactUsResultModel>(url, req);
            if (ret?.IsSuccess ?? false)
            {
                return true;
            }
            return false;
        }
    }
}
