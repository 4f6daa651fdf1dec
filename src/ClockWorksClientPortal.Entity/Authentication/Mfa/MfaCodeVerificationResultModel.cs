/*
 * Code verification outcome, with the same shape as LoginResult: an outcome enum and an access
 * token.
 */
using MitaLix.ClockWorksClientPortal.Entity.Authentication;

namespace MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa
{
    public class MfaCodeVerificationResultModel
    {
        public eUserAuthenticationResultTypeModel Result { get; set; }
        public string AccessToken { get; set; }
    }
}
