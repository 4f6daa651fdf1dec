/*
 * Checks the JSON extension methods on HttpClient. A 401 raises InvalidCredentialException even
 * with ignoreExceptions set. Another failure status raises HttpRequestExtendedException carrying
 * that status unless it is ignored, in which case the result is null. The answer is read with the
 * JsonSerializerSettings the caller passes.
 */
using System.Net;
using System.Security.Authentication;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Common.Exceptions;
using MitaLix.ClockWorksClientPortal.Entity.UserAccount;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xunit;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    public class HttpAdapterTests : ServiceTest
    {
        [Fact]
        public async Task UnauthorizedThrowsInvalidCredentialEvenWhenIgnoringExceptions()
        {
            Handler.Answer("x", "", HttpStatusCode.Unauthorized);

            // Setting ignoreExceptions does not stop a 401 from throwing.
            await Assert.ThrowsAsync<InvalidCredentialException>(() => Http.PostJsonExtAsync<ChangePasswordResultModel>("x", new { }, ignoreExceptions: true));
        }

        [Fact]
        public async Task OtherFailureThrowsItsStatusCodeUnlessIgnored()
        {
            Handler.Answer("x", "", HttpStatusCode.Conflict);

            var exception = await Assert.ThrowsAsync<HttpRequestExtendedException>(() => Http.PutJsonExtAsync<ChangePasswordResultModel>("x", new { }));
            Assert.Equal(HttpStatusCode.Conflict, exception.StatusCode);
            // With ignoreExceptions the same 409 answer gives null instead of an exception.
            Assert.Null(await Http.PostJsonExtAsync<ChangePasswordResultModel>("x", Settings, ignoreExceptions: true));
        }

        [Fact]
        public async Task ResultIsReadWithTheCallersSettings()
        {
            // The key is_success matches IsSuccess only under snake-case naming, so a true result
            // proves the caller's settings were used to read it.
            Handler.Answer("x", "{\"is_success\":true}");
            var snakeCase = new JsonSerializerSettings { ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() } };

            Assert.True((await Http.PostJsonExtAsync<ChangePasswordResultModel>("x", new { }, snakeCase)).IsSuccess);
        }
    }
}
