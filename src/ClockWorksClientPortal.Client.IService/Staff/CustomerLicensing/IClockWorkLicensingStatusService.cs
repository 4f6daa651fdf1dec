/*
 * Contract for license support data: every organization with its support expiry date, or only
 * those matching search text up to maxResults, and the license list for one organization id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Staff.CustomerLicensing;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Staff.CustomerLicensing
{
    public interface IClockWorkLicensingStatusService
    {
        Task<IList<LicensingOrganizationWithSupportExpiryDateModel>> GetAllOrganizationsWithClockWorkSupportPlanExpiry();
        Task<IList<LicensingOrganizationWithSupportExpiryDateModel>> GetOrganizationsWithClockWorkSupportPlanExpiry(string searchText, int maxResults);
        Task<ClockWorkLicenseOrgBaseWithLicensesModel> GetClockWorkLicensesForOrgAsync(Guid organizationId);
    }
}
