/*
 * Contract for three submissions: contact us, request a quote and sign up for alerts; each reports
 * success as a bool.
 */
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Customer.Veterans
{
    public interface IVetContactRequestFromUserService
    {
        Task<bool> ContactUsAsync(VetContactUsRequestModel req);
        Task<bool> SendRequestForQuoteAsync(VetQuoteRequestModel req);
        Task<bool> SignupForAlertsAsync(VetSignupForAlertsRequestModel req);
    }
}
