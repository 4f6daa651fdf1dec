/*
 * An organization's id and name with its support expiry date, which is nullable.
 */
using System;

namespace MitaLix.ClockWorksClientPortal.Entity.Staff.CustomerLicensing
{
    public class LicensingOrganizationWithSupportExpiryDateModel
    {
        public Guid OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public DateTime? SupportExpiryDate { get; set; }
    }
}
