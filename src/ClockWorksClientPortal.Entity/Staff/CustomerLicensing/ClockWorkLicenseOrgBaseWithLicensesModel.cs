/*
 * One organization, by id and name, with its licenses as a list of strings; the list is null until
 * set.
 */
using System;
using System.Collections.Generic;

namespace MitaLix.ClockWorksClientPortal.Entity.Staff.CustomerLicensing
{
    public class ClockWorkLicenseOrgBaseWithLicensesModel
    {
        public Guid OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public IList<string> Licenses { get; set; }
    }
}
