/*
 * Login outcome as an enum, plus an access token string.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication
{
    public class LoginResult
    {
        public eUserAuthenticationResultTypeModel Result { get; set; }
        public string AccessToken { get; set; }
    }
}
