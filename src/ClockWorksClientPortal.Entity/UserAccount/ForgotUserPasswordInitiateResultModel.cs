/*
 * Outcome of starting a forgotten-password reset, as a success flag.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.UserAccount
{
    public class ForgotUserPasswordInitiateResultModel
    {
        public bool IsSuccess { get; set; }
    }
}
