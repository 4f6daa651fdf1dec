/*
 * Exercises the authentication services against canned HTTP answers. Each test primes Handler with
 * a reply for one route, calls a service, and then checks three things: the request recorded in
 * Last, the token kept under web_accessToken in Storage, and the state recorded in Notified. Login
 * and MFA verification keep a returned token only for some result types. Reading the state from
 * AuthState sends no request while there is no stored token or the stored token has expired. A
 * stored token that is close to expiry is renewed and replaced.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Authorization;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa;
using Xunit;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    public class AuthenticationTests : ServiceTest
    {
        /// <summary>
        /// The path has no leading slash, but the recorded request path starts with one, so the
        /// assertions add "/" in front.
        /// </summary>
        private const string LoginPath = "common/authentication/bearertoken/tryauthenticate";

        /// <summary>
        /// Login is expected to store the token, set the header and announce the user not only for
        /// Success but also for the pending and account-required results.
        /// </summary>
        [Theory]
        [InlineData(eUserAuthenticationResultTypeModel.Success)]
        [InlineData(eUserAuthenticationResultTypeModel.UserAccountIsRequired)]
        [InlineData(eUserAuthenticationResultTypeModel.UserAccountIsPending)]
        public async Task LoginWithTokenStoresItAndLogoutClearsIt(eUserAuthenticationResultTypeModel result)
        {
            var token = Token(TimeSpan.FromHours(1), "Staff", "Admin");
            Handler.Answer(LoginPath, new LoginResult { Result = result, AccessToken = token });
            var service = new AuthenticationService(Http, AuthState, Storage, Settings);

            Assert.Equal(result, (await service.LoginAsync(new LoginModel { Email = "ann@example.com", Password = "pw" })).Result);

            // Last is compared as (method, path, body); the body uses the model's property names
            // in declaration order.
            Assert.Equal(("POST", "/" + LoginPath, "{\"Email\":\"ann@example.com\",\"Password\":\"pw\"}"), Last);
            Assert.Equal(token, await Storage.GetItemAsync<string>("web_accessToken"));
            // Login also sets the HttpClient's default Authorization header, so later calls carry
            // "Bearer " plus the token without adding it themselves.
            Assert.Equal("Bearer " + token, Http.DefaultRequestHeaders.Authorization.ToString());
            Assert.Equal("ann@example.com", Notified.User.Identity.Name);
            Assert.True(Notified.User.IsInRole("Staff") && Notified.User.IsInRole("Admin"));

            // Logout is expected to undo all three effects of login: the stored token, the default
            // header and the authenticated state.
            await service.LogoutAsync();

            Assert.Null(await Storage.GetItemAsync<string>("web_accessToken"));
            Assert.Null(Http.DefaultRequestHeaders.Authorization);
            Assert.False(Notified.User.Identity.IsAuthenticated);
        }

        [Fact]
        public async Task FailedLoginStoresNothing()
        {
            // The answer carries a valid token, so nothing being stored shows that the service
            // decides by Result, not by whether a token came back.
            Handler.Answer(LoginPath, new LoginResult { Result = eUserAuthenticationResultTypeModel.Failed_InvalidCredentials, AccessToken = Token(TimeSpan.FromHours(1)) });

            // An empty LoginModel is enough because the reply is canned whatever is sent.
            await new AuthenticationService(Http, AuthState, Storage, Settings).LoginAsync(new LoginModel());

            Assert.False(await Storage.ContainKeyAsync("web_accessToken"));
            Assert.Null(Http.DefaultRequestHeaders.Authorization);
            // Notified staying null means no state change was announced at all.
            Assert.Null(Notified);
        }

        [Fact]
        public async Task StateIsAnonymousWithoutTokenOrWithExpiredOne()
        {
            // With an empty Storage the state is anonymous.
            Assert.False((await AuthState.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);

            // This token expired a minute ago; it must still give an anonymous state and, as
            // checked next, must not trigger a renewal request.
            await Storage.SetItemAsync("web_accessToken", Token(TimeSpan.FromMinutes(-1)));

            Assert.False((await AuthState.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);
            Assert.Empty(Handler.Requests);
        }

        [Fact]
        public async Task TokenNearExpiryIsRenewed()
        {
            // The renewed token has no roles. The Staff role asserted below therefore comes from
            // the stored token, which is still read for the returned state.
            var renewed = Token(TimeSpan.FromHours(1));
            Handler.Answer("authentication/renewaccesstoken", new RenewWebAppAccessTokenResult { IsSuccess = true, WebAppAccessToken = renewed });
            // A token with ten minutes left counts as near expiry here, so reading the state is
            // expected to call the renewal route.
            await Storage.SetItemAsync("web_accessToken", Token(TimeSpan.FromMinutes(10), "Staff"));
            // TrySetResult is used because the event may fire more than once; SetResult would
            // throw on a second call.
            var notified = new TaskCompletionSource<AuthenticationState>();
            // The handler is attached before the state is read, so a notification raised during
            // the read is not missed.
            AuthState.AuthenticationStateChanged += state => notified.TrySetResult(state.Result);

            var user = (await AuthState.GetAuthenticationStateAsync()).User;

            Assert.Equal("ann@example.com", user.Identity.Name);
            Assert.True(user.IsInRole("Staff"));
            // The renewal may finish after GetAuthenticationStateAsync returns, so the test waits
            // for the change event, for at most ten seconds, before checking the request and the
            // stored token.
            await notified.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(("GET", "/authentication/renewaccesstoken", null), Last);
            Assert.Equal(renewed, await Storage.GetItemAsync<string>("web_accessToken"));
        }

        [Fact]
        public async Task MfaCodeIsSentOnlyWithStoredToken()
        {
            var service = new MfaAuthenticationService(Http, AuthState, Storage, Settings);
            Handler.Answer("common/authentication/mfanotification/trysendmfacode", true);

            // Without a stored token the service is expected to return false and send no request.
            Assert.False(await service.TrySendMfaCodeAsync(eMfaNotificationMethodModel.Sms));
            Assert.Empty(Handler.Requests);

            await Storage.SetItemAsync("web_accessToken", Token(TimeSpan.FromMinutes(5)));

            Assert.True(await service.TrySendMfaCodeAsync(eMfaNotificationMethodModel.Sms));
            // Sms is expected to be sent as its numeric enum value, 1, not as its name.
            Assert.Equal(("POST", "/common/authentication/mfanotification/trysendmfacode", "{\"NotificationMethod\":1}"), Last);
        }

        /// <summary>
        /// Success and Failed_UserBlocked both replace the MFA token with the returned one; invalid
        /// credentials keep the MFA token.
        /// </summary>
        [Theory]
        [InlineData(eUserAuthenticationResultTypeModel.Success, true)]
        [InlineData(eUserAuthenticationResultTypeModel.Failed_UserBlocked, true)]
        [InlineData(eUserAuthenticationResultTypeModel.Failed_InvalidCredentials, false)]
        public async Task MfaVerificationStoresTheNewTokenOnSuccessOrBlock(eUserAuthenticationResultTypeModel result, bool stored)
        {
            // The MFA token has no roles and the returned token has Customer, so the role check on
            // Notified tells which token was announced.
            string mfaToken = Token(TimeSpan.FromMinutes(5)), webToken = Token(TimeSpan.FromHours(1), "Customer");
            await Storage.SetItemAsync("web_accessToken", mfaToken);
            Handler.Answer("common/authentication/mfanotification/verifymfacode", new MfaCodeVerificationResultModel { Result = result, AccessToken = webToken });

            var verification = await new MfaAuthenticationService(Http, AuthState, Storage, Settings).VerifyMfaCodeAsync(new VerifyMfaCodeReqModel { VerificationCode = "123456" });

            Assert.Equal(result, verification.Result);
            Assert.Equal("{\"VerificationCode\":\"123456\"}", Last.Body);
            Assert.Equal(stored ? webToken : mfaToken, await Storage.GetItemAsync<string>("web_accessToken"));
            // Notified is read without a null check in every case, so the test expects a
            // notification even when verification fails, one without the Customer role.
            Assert.Equal(stored, Notified.User.IsInRole("Customer"));
        }
    }
}
