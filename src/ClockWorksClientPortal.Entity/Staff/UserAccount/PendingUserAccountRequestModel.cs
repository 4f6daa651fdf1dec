/*
 * A pending account request: its id and the email it was made with.
 */
using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Staff.UserAccount
{
    public class PendingUserAccountRequestModel
    {
        public Guid UserAccountRequestId { get; set; }
        public string Email { get; set; }
    }
}
