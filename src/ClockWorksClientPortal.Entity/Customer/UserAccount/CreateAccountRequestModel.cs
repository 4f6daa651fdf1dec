/*
 * Sign-up request with just an email and a password.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    public class CreateAccountRequestModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
