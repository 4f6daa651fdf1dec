/*
 * Request body with the old and new password strings.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.UserAccount
{
    public class ChangeUserAccountPasswordRequestModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
