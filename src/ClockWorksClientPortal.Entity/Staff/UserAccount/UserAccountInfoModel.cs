/*
 * A customer user account: its id and email address.
 */
using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Staff.UserAccount
{
    public class UserAccountInfoModel
    {
        public Guid UserAccountId { get; set; }
        public string Email { get; set; }
    }
}
