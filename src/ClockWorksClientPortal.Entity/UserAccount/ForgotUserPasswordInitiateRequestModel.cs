/*
 * First step of a forgotten-password reset: the account email and the channel, email or SMS, for
 * the code.
 */
using MitaLix.ClockWorksClientPortal.Entity.Common.Notifications;

namespace MitaLix.ClockWorksClientPortal.Entity.UserAccount
{
    public class ForgotUserPasswordInitiateRequestModel
    {
        public string Email { get; set; }
        public eNotificationTypeModel NotificationType { get; set; }
    }
}
