/*
 * Reads and saves the notification template for one student notification type through the admin
 * API. It uses the shared HttpClient extensions for the JSON transport.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Admin.Notifications
{
    public class NotificationTemplateService : INotificationTemplateService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public NotificationTemplateService(HttpClient httpClient, ILocalStorageTimeSensitiveService localStorage, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        /// <summary>
        /// The enum goes out as its integer value in the id query parameter. Passing null settings
        /// means Json.NET's defaults, not the injected settings, are used to deserialize the reply.
        /// </summary>
        public async Task<NotificationTemplatesModel> GetNotificationTemplatesAsync(eStudentNotificationsModel notification)
            => await _httpClient.GetJsonExtAsync<NotificationTemplatesModel>($"admin/notifications/NotificationTemplate/template?id={(int)notification}", null);

        public async Task UpdateNotificationTemplateAsync(eStudentNotificationsModel notificationId, NotificationTemplatesModel template)
        {
            var req = new NotificationTemplateUpdateReqModel()
            {
                Notification = notificationId,
                Template = template
            };

            // Wraps the notification and its template in one request model and posts it with
            // default serialization settings. The response body is discarded, but a non-success
            // status still throws.
            await _httpClient.PostJsonExtAsync($"admin/notifications/notificationtemplate/updatenotificationtemplate",req);
        }
    }
}
