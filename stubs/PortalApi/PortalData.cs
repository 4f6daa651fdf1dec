using System.Collections.Generic;
using MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Entity.Common;

namespace ClockWorksClientPortal.Stubs.PortalApi
{
    /// <summary>
    /// The stand-in portal API's in-memory state, seeded from data.json.
    /// </summary>
    public class PortalData
    {
        public List<PortalUser> Users { get; set; }
        public List<SchoolModel> Schools { get; set; }
        public List<PortalOrganization> Organizations { get; set; }
        public Dictionary<eStudentNotificationsModel, NotificationTemplatesModel> NotificationTemplates { get; set; }
        public List<object> VeteranRequests { get; set; } = new List<object>();
    }
}
