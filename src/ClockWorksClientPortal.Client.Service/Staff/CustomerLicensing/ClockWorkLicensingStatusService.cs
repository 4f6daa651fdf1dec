/*
 * Read-only staff queries for the licensing status of organizations. Two of them list
 * organizations with their support-plan expiry dates, one returning all of them and one returning
 * a filtered, limited set. The third fetches one organization together with its licenses. Each
 * method is a single GET whose deserialized result is returned as-is.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Staff.CustomerLicensing;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Staff.CustomerLicensing
{
    public class ClockWorkLicensingStatusService : IClockWorkLicensingStatusService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public ClockWorkLicensingStatusService(HttpClient httpClient, ILocalStorageTimeSensitiveService localStorage, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public async Task<IList<LicensingOrganizationWithSupportExpiryDateModel>> GetAllOrganizationsWithClockWorkSupportPlanExpiry()
        {

            // This call takes no filter or limit, so it returns whatever the server holds for
            // every organization.
            var url = "staff/licensing/clockworklicensingstatus/orgsall";

            var data = await _httpClient.GetJsonExtAsync<IList<LicensingOrganizationWithSupportExpiryDateModel>>(url);
            return data;
        }

        public async Task<IList<LicensingOrganizationWithSupportExpiryDateModel>> GetOrganizationsWithClockWorkSupportPlanExpiry(string searchText, int maxResults)
        {

            // A null searchText becomes an empty string, and the text is escaped for the query.
            // maxResults goes first and is passed through without any range check.
            var url = $"staff/licensing/clockworklicensingstatus/orgs?maxResults={maxResults}&searchText={Uri.EscapeDataString(searchText ?? string.Empty)}";

            var data = await _httpClient.GetJsonExtAsync<IList<LicensingOrganizationWithSupportExpiryDateModel>>(url);
            return data;
        }

        public async Task<ClockWorkLicenseOrgBaseWithLicensesModel> GetClockWorkLicensesForOrgAsync(Guid organizationId)
        {
            // The Guid is placed in the path using its default hyphenated format. An unknown id
            // gives whatever the server and the adapter return, with no local check.
            var url = $"staff/licensing/clockworklicensingstatus/licenses/orgid/{organizationId}";

            var data = await _httpClient.GetJsonExtAsync<ClockWorkLicenseOrgBaseWithLicensesModel>(url);

            return data;
        }



    }
}
