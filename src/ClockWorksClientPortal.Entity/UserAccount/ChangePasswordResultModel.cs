/*
 * Password change outcome: a success flag and an access token string.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.UserAccount
{
    public class ChangePasswordResultModel
    {
        public bool IsSuccess { get; set; }
        public string AccessToken { get; set; }
    }
}
