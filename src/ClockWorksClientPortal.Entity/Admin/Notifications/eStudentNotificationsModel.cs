/*
 * Student notification kinds whose templates can be read and updated; numbered 0 to 2.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications
{
    public enum eStudentNotificationsModel
    {
        EmailVerification,
        ForgotPassword,
        MfaCode
    }
}
