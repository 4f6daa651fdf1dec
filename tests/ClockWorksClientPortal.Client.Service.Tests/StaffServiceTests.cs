/*
 * Drives three staff and admin client services against the recording handler. Each test registers
 * canned answers, calls the service, then checks the parsed result and, through Last, the method,
 * the path with its query and the JSON body sent. Two tests then switch an answer to status 500
 * and expect HttpRequestExtendedException.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.Service.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Client.Service.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Client.Service.Staff.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Entity.Common.Exceptions;
using MitaLix.ClockWorksClientPortal.Entity.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Entity.Staff.UserAccount;
using Xunit;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    public class StaffServiceTests : ServiceTest
    {
        [Fact]
        public async Task NotificationTemplatesGetAndUpdate()
        {
            var service = new NotificationTemplateService(Http, Storage, Settings);
            Handler.Answer("admin/notifications/NotificationTemplate/template", new NotificationTemplatesModel { EmailTemplate = "Code {0}", SmsTemplate = "{0}" });

            Assert.Equal("Code {0}", (await service.GetNotificationTemplatesAsync(eStudentNotificationsModel.MfaCode)).EmailTemplate);
            // MfaCode goes out as the query value id=2, and a GET carries no body, hence the null.
            Assert.Equal(("GET", "/admin/notifications/NotificationTemplate/template?id=2", null), Last);

            // This route is registered in lower case while the GET route above used mixed case,
            // and the handler matches either way.
            Handler.Answer("admin/notifications/notificationtemplate/updatenotificationtemplate", "");
            await service.UpdateNotificationTemplateAsync(eStudentNotificationsModel.ForgotPassword, new NotificationTemplatesModel { EmailTemplate = "E", SmsTemplate = "S" });

            // ForgotPassword is written as its number 1, wrapped together with the template in one
            // JSON object.
            Assert.Equal(("POST", "/admin/notifications/notificationtemplate/updatenotificationtemplate", "{\"Notification\":1,\"Template\":{\"EmailTemplate\":\"E\",\"SmsTemplate\":\"S\"}}"), Last);
            // Re-registering the same path replaces the earlier answer, so the next call gets 500
            // and must raise HttpRequestExtendedException.
            Handler.Answer("admin/notifications/notificationtemplate/updatenotificationtemplate", "", HttpStatusCode.InternalServerError);
            await Assert.ThrowsAsync<HttpRequestExtendedException>(() => service.UpdateNotificationTemplateAsync(eStudentNotificationsModel.ForgotPassword, new NotificationTemplatesModel()));
        }

        [Fact]
        public async Task LicensingStatusOfAllSearchedAndOneOrganization()
        {
            var service = new ClockWorkLicensingStatusService(Http, Storage, Settings);
            var org = new LicensingOrganizationWithSupportExpiryDateModel { OrganizationId = Guid.NewGuid(), OrganizationName = "Acme", SupportExpiryDate = new DateTime(2027, 1, 31) };
            Handler.Answer("staff/licensing/clockworklicensingstatus/orgsall", new[] { org });
            Handler.Answer("staff/licensing/clockworklicensingstatus/orgs", new[] { org });
            // The licenses route puts the organization id in the path itself, so the key holds the
            // Guid's text.
            Handler.Answer($"staff/licensing/clockworklicensingstatus/licenses/orgid/{org.OrganizationId}", new ClockWorkLicenseOrgBaseWithLicensesModel { OrganizationId = org.OrganizationId, Licenses = new[] { "Pro" } });

            // The expiry date has to survive the JSON round trip from answer to parsed model.
            Assert.Equal(org.SupportExpiryDate, (await service.GetAllOrganizationsWithClockWorkSupportPlanExpiry()).Single().SupportExpiryDate);
            Assert.Equal("Acme", (await service.GetOrganizationsWithClockWorkSupportPlanExpiry("ac me", 5)).Single().OrganizationName);
            // The search call sends maxResults and searchText as query values, with the space
            // escaped as %20; the answer for "orgs" still matches because lookup ignores the
            // query.
            Assert.Equal("/staff/licensing/clockworklicensingstatus/orgs?maxResults=5&searchText=ac%20me", Last.PathAndQuery);
            Assert.Equal("Pro", (await service.GetClockWorkLicensesForOrgAsync(org.OrganizationId)).Licenses.Single());
        }

        [Fact]
        public async Task CustomerAccountsRegistrationsAndRemoval()
        {
            var service = new CustomerAccountService(Http, Storage, Settings);
            var requestId = Guid.NewGuid();
            Handler.Answer("staff/useraccount/customeraccount/accounts", new[] { new UserAccountInfoModel { Email = "ann@example.com" } });
            Handler.Answer("staff/useraccount/customeraccount/registrations", new[] { new PendingUserAccountRequestModel { UserAccountRequestId = requestId } });

            Assert.Equal("ann@example.com", (await service.GetCustomerUserAccountInfosAsync()).Single().Email);
            Assert.Equal(requestId, (await service.GetPendingUserAccountRegistrationRequestsAsync()).Single().UserAccountRequestId);

            Handler.Answer("staff/useraccount/customeraccount/remove", "");
            await service.RemovePendingAccountRegistrationAsync(requestId);

            // Removal is a PUT whose body carries the request id as a quoted Guid string.
            Assert.Equal(("PUT", "/staff/useraccount/customeraccount/remove", $"{{\"UserAccountRequestId\":\"{requestId}\"}}"), Last);
            Handler.Answer("staff/useraccount/customeraccount/remove", "", HttpStatusCode.InternalServerError);
            // The same path now answers 500, so the removal must throw.
            await Assert.ThrowsAsync<HttpRequestExtendedException>(() => service.RemovePendingAccountRegistrationAsync(requestId));
        }
    }
}
