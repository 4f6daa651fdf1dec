/*
 * Request body holding only a user Guid.
 */
using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Customer.Authentication
{
    public class CreateAccountModel
    {
        public Guid UserId { get; set; }
    }
}
