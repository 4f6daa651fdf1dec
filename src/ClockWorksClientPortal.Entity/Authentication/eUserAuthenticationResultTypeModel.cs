/*
 * Sign-in outcomes shared by login and MFA results; Success is 0, so an unset Result reads as
 * Success.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication
{
    public enum eUserAuthenticationResultTypeModel
    {
        Success,
        Failed_InvalidCredentials,
        Failed_UserBlocked,
        UserAccountIsRequired,
        UserAccountIsPending
    }
}
