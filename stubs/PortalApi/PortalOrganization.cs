using System;
using System.Collections.Generic;

namespace ClockWorksClientPortal.Stubs.PortalApi
{
    public class PortalOrganization
    {
        public Guid OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public DateTime? SupportExpiryDate { get; set; }
        public List<string> Licenses { get; set; }
    }
}
