/*
 * Searches schools by free text through a single GET to the server. The call returns at most the
 * requested number of matches.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Schools;
using MitaLix.ClockWorksClientPortal.Client.Service.Adapters;
using MitaLix.ClockWorksClientPortal.Entity.Common;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.Schools
{
    public class SchoolService : ISchoolService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageTimeSensitiveService _localStorage;
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public SchoolService(HttpClient httpClient, ILocalStorageTimeSensitiveService localStorage, JsonSerializerSettings jsonSerializerSettings)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public async Task<IList<SchoolModel>> SearchSchoolListAsync(string searchText, int maxResults = 10)
        {
            // A null searchText is sent as an empty string. The text is escaped so that characters
            // such as "&" or spaces cannot split the query string. maxResults is sent as given and
            // defaults to 10.
            var url = $"common/schools/school/search?searchtext={Uri.EscapeDataString(searchText ?? string.Empty)}&maxresults={maxResults}";

            // The deserialized list comes back to the caller unchanged, with no local caching even
            // though a storage service is injected.
            var data = await _httpClient.GetJsonExtAsync<IList<SchoolModel>>(url);
            return data;
        }
    }
}
