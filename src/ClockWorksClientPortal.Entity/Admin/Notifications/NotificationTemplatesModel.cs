/*
 * Email and SMS template text for one notification, as two strings.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications
{
    public class NotificationTemplatesModel
    {
        public string EmailTemplate { get; set; }
        public string SmsTemplate { get; set; }
    }
}
