/*
 * Contract for reading and replacing the email and SMS templates of one student notification kind;
 * the update sends the kind with the whole template pair.
 */
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Admin.Notifications
{
    public interface INotificationTemplateService
    {
        Task<NotificationTemplatesModel> GetNotificationTemplatesAsync(eStudentNotificationsModel notification);
        Task UpdateNotificationTemplateAsync(eStudentNotificationsModel notificationId, NotificationTemplatesModel template);
    }
}
