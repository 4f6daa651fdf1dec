/*
 * Checks the customer-side services. The three veteran requests each post to their own route and
 * report the answer's IsSuccess. Account requests post their models and return the request id from
 * the answer. Account creation from an e-mail verification hash sends the hash as headers, with
 * only the user id in the body, and gives null rather than throwing on a BadRequest answer.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.Service.Customer;
using MitaLix.ClockWorksClientPortal.Client.Service.Customer.Veterans;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans;
using Xunit;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    public class CustomerServiceTests : ServiceTest
    {
        private const string VetPath = "user/va/VetContactRequestFromUser/";

        [Fact]
        public async Task VeteranRequestsReachTheirOwnEndpoints()
        {
            var service = new VetContactRequestFromUserService(Http);
            Handler.Answer(VetPath + "contactus", new VetContactUsResultModel { IsSuccess = true });
            // The quote route answers IsSuccess false, so the false result comes from the answer,
            // not from a failed request.
            Handler.Answer(VetPath + "quote", new VetContactUsResultModel { IsSuccess = false });
            // An answer given as an empty string is expected to make SignupForAlertsAsync return
            // false without throwing.
            Handler.Answer(VetPath + "signup", "");

            Assert.True(await service.ContactUsAsync(new VetContactUsRequestModel { Email = "vet@example.com", Message = "hi" }));
            Assert.Equal(("POST", "/" + VetPath + "contactus", "{\"Email\":\"vet@example.com\",\"Message\":\"hi\"}"), Last);
            Assert.False(await service.SendRequestForQuoteAsync(new VetQuoteRequestModel { Email = "vet@example.com" }));
            Assert.Equal("/" + VetPath + "quote", Last.PathAndQuery);
            Assert.False(await service.SignupForAlertsAsync(new VetSignupForAlertsRequestModel { Email = "vet@example.com" }));
            Assert.Equal(("POST", "/" + VetPath + "signup", "{\"Email\":\"vet@example.com\"}"), Last);
        }

        [Fact]
        public async Task AccountRequestsCreateAndResendVerification()
        {
            var service = new UserAccountRequestService(Http, Settings);
            var requestId = Guid.NewGuid();
            Handler.Answer("user/useraccount/useraccountrequest/createuseraccountrequest", new CreateUserAccountRequestResultModel { IsSuccess = true, UserAccountRequestId = requestId });
            Handler.Answer("user/useraccount/useraccountrequest/createuseraccountrequestfromurl", new CreateUserAccountRequestResultModel { IsSuccess = true, UserAccountRequestId = requestId });
            // The resend call returns nothing to check, so the test only checks the request it
            // sends.
            Handler.Answer("user/useraccount/useraccountrequest/resendemailverification", "{}");

            Assert.Equal(requestId, (await service.CreateUserAccountRequestAsync(new CreateAccountRequestModel { Email = "a@b.c", Password = "pw" })).UserAccountRequestId);
            Assert.Equal("{\"Email\":\"a@b.c\",\"Password\":\"pw\"}", Last.Body);
            Assert.Equal(requestId, (await service.CreateUserAccountRequestFromUrlAsync(new CreateAccountRequestFromUrlModel { Email = "a@b.c", Password = "pw", RedirectUri = "/done" })).UserAccountRequestId);
            Assert.Equal("{\"Email\":\"a@b.c\",\"Password\":\"pw\",\"RedirectUri\":\"/done\"}", Last.Body);
            await service.ResendCreateUserAccountEmailVerificationNotificationAsync(requestId, "/done");
            // The Guid is interpolated with its default format, which is the form the request body
            // is expected to hold.
            Assert.Equal(("POST", "/user/useraccount/useraccountrequest/resendemailverification", $"{{\"UserAccountRequestId\":\"{requestId}\",\"RedirectUri\":\"/done\"}}"), Last);
        }

        [Fact]
        public async Task AccountIsCreatedFromTheVerificationHash()
        {
            var service = new CreateAccountService(Http, Settings);
            // Separate ids show that the returned id comes from the answer, not from the userId
            // sent.
            Guid userId = Guid.NewGuid(), accountId = Guid.NewGuid();
            const string path = "user/useraccount/createaccount/createstudentuseraccount";
            Handler.Answer(path, accountId);

            Assert.Equal(accountId, await service.CreateUserAccountAsync(new HashContextModel { HashId = "h1", Hash = "abc", HashDateStr = "2026-12-10T10:00:00Z" }, userId));

            // Only UserId goes in the body; the hash context travels in headers.
            Assert.Equal(("POST", "/" + path, $"{{\"UserId\":\"{userId}\"}}"), Last);
            var headers = Handler.Requests[0].Headers;
            Assert.Equal("ServerSecretHash", headers.Authorization.ToString());
            // HashId goes to hashId, Hash to serverHash and HashDateStr to hashIssuedDateTime,
            // while hashUsage is fixed to EmailVerification. Requests[0] is the only request sent
            // so far.
            Assert.Equal(new[] { "h1", "abc", "2026-12-10T10:00:00Z", "EmailVerification" }, new[] { "hashId", "serverHash", "hashIssuedDateTime", "hashUsage" }.Select(name => string.Join(",", headers.GetValues(name))));

            // The same route is primed again, now failing with 400, to check the failure path.
            Handler.Answer(path, "", HttpStatusCode.BadRequest);

            Assert.Null(await service.CreateUserAccountAsync(new HashContextModel { HashId = "h1", Hash = "bad", HashDateStr = "x" }, userId));
        }
    }
}
