/*
 * Email and password credentials that LoginAsync takes to sign in.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication
{
    public class LoginModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
