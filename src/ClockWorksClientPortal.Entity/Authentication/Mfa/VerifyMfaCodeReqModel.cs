/*
 * Request body carrying the entered verification code as a string.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa
{
    public class VerifyMfaCodeReqModel
    {
        public string VerificationCode { get; set; }
    }
}
