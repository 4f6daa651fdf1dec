/*
 * Request body holding only the id of a pending account request.
 */
using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Staff.UserAccount
{
    public class PendingUserAccountRequestIdModel
    {
        public Guid UserAccountRequestId { get; set; }
    }
}
