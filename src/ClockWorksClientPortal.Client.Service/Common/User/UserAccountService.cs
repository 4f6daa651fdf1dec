/*
 * Client calls for password recovery and password change. Forgot-password takes two requests:
 * initiate asks the server to send a code to the email through the chosen notification type, and
 * reset posts the email, that code and the new password. Both change-password methods post the old
 * and new passwords. On success with a non-blank token, each replaces the stored token, the auth
 * state and the Bearer header in the same order as login, so the session goes on under the new
 * token. The state provider is cast to JwtAuthenticationStateProvider, so it must be that type.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.User;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Common;
using MitaLix.ClockWorksClientPortal.Entity.Common.Notifications;
using MitaLix.ClockWorksClientPortal.Entity.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.User
{
    public class UserAccountService : IUserAccountService
    {
        private readonly HttpClient _httpClient;
        private readonly AuthenticationStateProvider _authenticationStateProvider;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public UserAccountService(HttpClient httpClient, AuthenticationStateProvider authenticationStateProvider, ILocalStorageTimeSensitiveService localStorage, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _authenticationStateProvider = authenticationStateProvider;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public async Task<ForgotUserPasswordInitiateResultModel> ForgotUserPasswordInitiateAsync(string email, eNotificationTypeModel notificationType)
        {
            // The email and the notification type are the only inputs. Which channel delivers the
            // code is left to the server.
            var req = new ForgotUserPasswordInitiateRequestModel
            {
                Email = email,
                NotificationType = notificationType
            };

            string url = $"common/user/useraccount/forgotuserpasswordinitiate";
            var data = await _httpClient.PostJsonExtAsync<ForgotUserPasswordInitiateResultModel>(url, req);
            return data;
        }

        public async Task<ForgotUserPasswordResetResultModel> ForgotUserPasswordResetAsync(string email, string otp, string newPassword)
        {

            // The otp must be the code delivered by the initiate step for the same email.
            var req = new ForgotUserPasswordResetRequestModel
            {
                OTP = otp,
                NewPassword = newPassword,
                Email = email
            };

            string url = $"common/user/useraccount/forgotuserpasswordreset";
            var data = await _httpClient.PostJsonExtAsync<ForgotUserPasswordResetResultModel>(url, req, _jsonSerializerSettings);

            return data;
        }

        /// <summary>
        /// This differs from ChangeUserAccountPasswordAsync only in the endpoint it posts to. The
        /// request shape and the token handling are the same.
        /// </summary>
        public async Task<ChangePasswordResultModel> ForceChangeUserAccountPasswordAsync(string oldPassword, string newPassword)
        {
            ChangePasswordResultModel result;

            string url = $"common/user/useraccount/forcechangeuseraccountpassword";

            var req = new ChangeUserAccountPasswordRequestModel
            {
                OldPassword = oldPassword,
                NewPassword = newPassword
            };

            result = await _httpClient.PostJsonExtAsync<ChangePasswordResultModel>(url, req, _jsonSerializerSettings);

            // The result is read without a null check. If IsSuccess is false or the token is
            // blank, the old token, auth state and header stay in place.
            if (result.IsSuccess && !string.IsNullOrWhiteSpace(result.AccessToken))
            {
                // The new token is stored first, then the state provider is told, then the header
                // is set. Requests after this call therefore use the new token.
                await _localStorage.SetItemAsync("web_accessToken", result.AccessToken);
                ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(result.AccessToken);
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", result.AccessToken);
            }

            return result;
        }

        public async Task<ChangePasswordResultModel> ChangeUserAccountPasswordAsync(string oldPassword, string newPassword)
        {
            ChangePasswordResultModel result;

            string url = $"common/user/useraccount/changeuseraccountpassword";

            var req = new ChangeUserAccountPasswordRequestModel
            {
                OldPassword = oldPassword,
                NewPassword = newPassword
            };
            result = await _httpClient.PostJsonExtAsync<ChangePasswordResultModel>(url, req, _jsonSerializerSettings);
            // The same token swap as the force variant. The session switches to the token returned
            // with the changed password.
            if (result.IsSuccess && !string.IsNullOrWhiteSpace(result.AccessToken))
            {
                await _localStorage.SetItemAsync("web_accessToken", result.AccessToken);
                ((JwtAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsAuthenticated(result.AccessToken);
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", result.AccessToken);
            }

            return result;
        }
    }
}
