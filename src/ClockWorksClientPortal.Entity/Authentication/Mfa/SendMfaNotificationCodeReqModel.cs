/*
 * Request body naming whether an MFA code goes by email or SMS.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa
{
    public class SendMfaNotificationCodeReqModel
    {
        public eMfaNotificationMethodModel NotificationMethod { get; set; }
    }
}
