/*
 * Token renewal outcome: a success flag and a web app access token string.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication
{
    public class RenewWebAppAccessTokenResult
    {
        public bool IsSuccess { get; set; }
        public string WebAppAccessToken { get; set; }
    }
}
