/*
 * Sign-up outcome: a success flag and a request id that may be null.
 */
using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    public class CreateUserAccountRequestResultModel
    {
        public bool IsSuccess { get; set; }
        public Guid? UserAccountRequestId { get; set; }
    }
}
