/*
 * Contract for MFA codes: asks for a code by email or SMS and gets a bool back, then verifies an
 * entered code and gets an outcome and token.
 */
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication
{
    public interface IMfaAuthenticationService
    {
        Task<bool> TrySendMfaCodeAsync(eMfaNotificationMethodModel notificationMethod);
        Task<MfaCodeVerificationResultModel> VerifyMfaCodeAsync(VerifyMfaCodeReqModel verifyCodeRequest);
    }
}
