/*
 * Channels for an MFA code: Email is 0 and the default, Sms is 1.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa
{
    public enum eMfaNotificationMethodModel
    {
        Email,
        Sms
    }
}
