/*
 * Outcome of the password reset, as a success flag.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.UserAccount
{
    public class ForgotUserPasswordResetResultModel
    {
        public bool IsSuccess { get; set; }
    }
}
