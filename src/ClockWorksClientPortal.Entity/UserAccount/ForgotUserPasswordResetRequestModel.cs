/*
 * Second step of a reset: the OTP, the new password, and the account email.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.UserAccount
{
    public class ForgotUserPasswordResetRequestModel
    {
        public string OTP { get; set; }
        public string NewPassword { get; set; }
        public string Email { get; set; }
    }
}
