/*
 * Contract for password flows. A forgotten-password reset takes two steps: start it by email with
 * an email or SMS channel, then reset with email, OTP and new password. Two change calls each take
 * the old and new passwords and return a flag and token.
 */
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Common.Notifications;
using MitaLix.ClockWorksClientPortal.Entity.UserAccount;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.User
{
    public interface IUserAccountService
    {
        Task<ForgotUserPasswordInitiateResultModel> ForgotUserPasswordInitiateAsync(string email, eNotificationTypeModel notificationType);
        Task<ForgotUserPasswordResetResultModel> ForgotUserPasswordResetAsync(string email, string otp, string newPassword);
        Task<ChangePasswordResultModel> ForceChangeUserAccountPasswordAsync(string oldPassword, string newPassword);
        Task<ChangePasswordResultModel> ChangeUserAccountPasswordAsync(string oldPassword, string newPassword);
    }
}
