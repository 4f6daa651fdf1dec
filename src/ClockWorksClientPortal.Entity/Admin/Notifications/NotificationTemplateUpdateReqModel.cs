/*
 * Request body pairing a student notification kind with its new email and SMS templates.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications
{
    public class NotificationTemplateUpdateReqModel
    {
        public eStudentNotificationsModel Notification { get; set; }
        public NotificationTemplatesModel Template { get; set; }
    }
}
