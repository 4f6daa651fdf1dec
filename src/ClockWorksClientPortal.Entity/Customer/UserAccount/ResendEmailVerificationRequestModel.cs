/*
 * Request body naming a sign-up request by id and the redirect URI to use.
 */
using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount
{
    public class ResendEmailVerificationRequestModel
    {
        public Guid UserAccountRequestId { get; set; }
        public string RedirectUri { get; set; }
    }
}
