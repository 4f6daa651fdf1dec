using System;
using System.Collections.Generic;

namespace ClockWorksClientPortal.Stubs.PortalApi
{
    /// <summary>
    /// A user of the stand-in portal API: an account, or a pending account request while UserAccountRequestId is set.
    /// </summary>
    public class PortalUser
    {
        public Guid UserId { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public List<string> Roles { get; set; } = new List<string>();
        public bool Blocked { get; set; }
        public Guid? UserAccountRequestId { get; set; }
        public string RedirectUri { get; set; }
        public string HashId { get; set; }
        public string MfaCode { get; set; }
        public string ResetCode { get; set; }
    }
}
