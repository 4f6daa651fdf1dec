/*
 * Checks that the Discourse SSO, school search and user-account services send the expected route,
 * query and JSON body, and that they hand back what the canned answer holds. A password change,
 * forced or not, is expected to replace the stored token and announce the new state only when the
 * answer reports success.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Schools;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.User;
using MitaLix.ClockWorksClientPortal.Entity.Common;
using MitaLix.ClockWorksClientPortal.Entity.Common.Notifications;
using MitaLix.ClockWorksClientPortal.Entity.Common.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Entity.UserAccount;
using Xunit;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    public class CommonServiceTests : ServiceTest
    {
        [Fact]
        public async Task DiscourseSsoPostsPayloadAndSig()
        {
            Handler.Answer("common/auth/sso/discourse/tryauthenticate", new TryAuthenticateDiscourseResultModel { IsSuccess = true, RedirectUrl = "https://forum.test/sso" });

            // The payload and signature are expected to reach the body unchanged, in the order
            // Payload then Sig.
            var result = await new DiscourseSSOService(Http, AuthState, Storage, Settings).TryAuthenticate("cGF5", "abc");

            Assert.Equal(("POST", "/common/auth/sso/discourse/tryauthenticate", "{\"Payload\":\"cGF5\",\"Sig\":\"abc\"}"), Last);
            Assert.True(result.IsSuccess);
            Assert.Equal("https://forum.test/sso", result.RedirectUrl);
        }

        [Fact]
        public async Task SchoolSearchEscapesTextAndSendsMaxResults()
        {
            Handler.Answer("common/schools/school/search", new[] { new SchoolModel { Name = "A&B College" } });

            var schools = await new SchoolService(Http, Storage, Settings).SearchSchoolListAsync("a&b c");

            // The ampersand becomes %26 so it cannot split the query, and the space becomes %20.
            // maxresults=10 appears although the call passes no limit, so the service supplies
            // that count itself.
            Assert.Equal("/common/schools/school/search?searchtext=a%26b%20c&maxresults=10", Last.PathAndQuery);
            Assert.Equal("A&B College", schools.Single().Name);
        }

        [Fact]
        public async Task ForgotPasswordInitiateAndReset()
        {
            var service = new UserAccountService(Http, AuthState, Storage, Settings);
            Handler.Answer("common/user/useraccount/forgotuserpasswordinitiate", new ForgotUserPasswordInitiateResultModel { IsSuccess = true });
            Handler.Answer("common/user/useraccount/forgotuserpasswordreset", new ForgotUserPasswordResetResultModel { IsSuccess = true });

            Assert.True((await service.ForgotUserPasswordInitiateAsync("ann@example.com", eNotificationTypeModel.Sms)).IsSuccess);
            // Sms again goes out as the number 1 under NotificationType.
            Assert.Equal("{\"Email\":\"ann@example.com\",\"NotificationType\":1}", Last.Body);
            Assert.True((await service.ForgotUserPasswordResetAsync("ann@example.com", "123456", "new")).IsSuccess);
            // The body order OTP, NewPassword, Email differs from the argument order (email, code,
            // new password), so it follows the request model's properties.
            Assert.Equal("{\"OTP\":\"123456\",\"NewPassword\":\"new\",\"Email\":\"ann@example.com\"}", Last.Body);
        }

        /// <summary>
        /// The cases are: a normal change that succeeds, a forced change that succeeds, and a
        /// normal change that fails.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public async Task ChangePasswordStoresTheNewTokenOnlyOnSuccess(bool forced, bool success)
        {
            // Only the new token has the Customer role, so the role on Notified shows whether it
            // was announced.
            string oldToken = Token(TimeSpan.FromHours(1)), newToken = Token(TimeSpan.FromHours(1), "Customer");
            await Storage.SetItemAsync("web_accessToken", oldToken);
            var path = forced ? "common/user/useraccount/forcechangeuseraccountpassword" : "common/user/useraccount/changeuseraccountpassword";
            Handler.Answer(path, new ChangePasswordResultModel { IsSuccess = success, AccessToken = newToken });
            var service = new UserAccountService(Http, AuthState, Storage, Settings);

            var result = forced ? await service.ForceChangeUserAccountPasswordAsync("old", "new") : await service.ChangeUserAccountPasswordAsync("old", "new");

            Assert.Equal(success, result.IsSuccess);
            Assert.Equal(("POST", "/" + path, "{\"OldPassword\":\"old\",\"NewPassword\":\"new\"}"), Last);
            Assert.Equal(success ? newToken : oldToken, await Storage.GetItemAsync<string>("web_accessToken"));
            // On failure no notification may have been made, so a null Notified counts as false.
            Assert.Equal(success, Notified?.User.IsInRole("Customer") ?? false);
        }
    }
}
