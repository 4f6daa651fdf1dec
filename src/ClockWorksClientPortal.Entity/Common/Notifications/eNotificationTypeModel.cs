/*
 * Notification channel: Email is 0 and the default, Sms is 1.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Common.Notifications
{
    public enum eNotificationTypeModel
    {
        Email,
        Sms
    }
}
