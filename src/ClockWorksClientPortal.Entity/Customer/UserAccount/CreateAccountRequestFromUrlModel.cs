/*
 * Sign-up request with email, password, and a redirect URI string.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    public class CreateAccountRequestFromUrlModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string RedirectUri { get; set; }
    }
}
