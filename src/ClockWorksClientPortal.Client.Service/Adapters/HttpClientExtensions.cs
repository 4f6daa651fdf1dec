/*
 * Wraps HttpClient GET, POST and PUT calls so callers send and receive models as JSON through
 * Json.NET instead of handling HttpContent themselves. Each POST and PUT serializes its body,
 * sends it, then passes the response to HandleResponseAsync. That method turns a 401 into
 * InvalidCredentialException and, depending on ignoreExceptions, turns other failures into an
 * exception or a default value. ReadAsync does the last step: it returns the raw body when a
 * string is asked for and deserializes it otherwise. The GET helper skips that path and relies on
 * HttpClient's own status check.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Common.Exceptions;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Adapters
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Default for every ignoreExceptions parameter, and it must be a const because optional
        /// parameter defaults have to be compile-time constants. With false, a failing status
        /// throws instead of yielding default.
        /// </summary>
        private const bool _ignoreExceptions = false;

        public static async Task<T> GetJsonExtAsync<T>(this HttpClient httpClient, string requestUri, JsonSerializerSettings jsonSerializerSettings = null)
        {

            // GetStringAsync throws HttpRequestException on a non-success status, so a 401 here
            // does not become InvalidCredentialException as it does for POST and PUT.
            var result = await httpClient.GetStringAsync(requestUri);
            Console.WriteLine("json++: " + (result?.Length ?? 0) + " chars");

            // Asking for string returns the body untouched; the cast goes through object because a
            // string cannot be cast to an open generic T directly.
            return typeof(T) == typeof(string) ?
                (T)(object)result :
                JsonConvert.DeserializeObject<T>(result, jsonSerializerSettings);
        }

        public static async Task PostJsonExtAsync(this HttpClient httpClient, string requestUri, object content, JsonSerializerSettings jsonSerializerSettings = null)
        {
            var resultContent = JsonConvert.SerializeObject(content, jsonSerializerSettings);
            var httpContent = new StringContent(resultContent, Encoding.UTF8, "application/json");
            // Setting CharSet to empty drops the charset parameter, so the header goes out as bare
            // application/json rather than with "; charset=utf-8" appended.
            httpContent.Headers.ContentType.CharSet = "";
            var httpResponseMessage = await httpClient.PostAsync(requestUri, httpContent);
            // The body is read as a string only so the status checks run; with the default
            // ignoreExceptions of false, any non-success status throws here.
            await httpResponseMessage.HandleResponseAsync<string>(jsonSerializerSettings);
        }

        public static async Task<TModelResult> PostJsonExtAsync<TModelResult>(this HttpClient httpClient, string requestUri, object content, JsonSerializerSettings jsonSerializerSettings = null, bool ignoreExceptions = _ignoreExceptions)
        {
            var resultContent = JsonConvert.SerializeObject(content, jsonSerializerSettings);
            var httpContent = new StringContent(resultContent, Encoding.UTF8, "application/json");
            httpContent.Headers.ContentType.CharSet = "";
            var httpResponseMessage = await httpClient.PostAsync(requestUri, httpContent);
            return await httpResponseMessage.HandleResponseAsync<TModelResult>(jsonSerializerSettings, ignoreExceptions);
        }

        public static async Task<TModelResult> PostJsonExtAsync<TModelResult>(this HttpClient httpClient, string requestUri, JsonSerializerSettings jsonSerializerSettings = null, bool ignoreExceptions = _ignoreExceptions)
        {
            // Sends a POST with no body; only the response is handled and deserialized.
            var httpResponseMessage = await httpClient.PostAsync(requestUri, null);
            return await httpResponseMessage.HandleResponseAsync<TModelResult>(jsonSerializerSettings, ignoreExceptions);
        }

        public static async Task PutJsonExtAsync(this HttpClient httpClient, string requestUri, object content, JsonSerializerSettings jsonSerializerSettings = null, bool ignoreExceptions = _ignoreExceptions)
        {
            var resultContent = JsonConvert.SerializeObject(content, jsonSerializerSettings);
            var httpContent = new StringContent(resultContent, Encoding.UTF8, "application/json");
            httpContent.Headers.ContentType.CharSet = "";
            var httpResponseMessage = await httpClient.PutAsync(requestUri, httpContent);
            await httpResponseMessage.HandleResponseAsync<string>(jsonSerializerSettings, ignoreExceptions);
        }

        public static async Task<TModelResult> PutJsonExtAsync<TModelResult>(this HttpClient httpClient, string requestUri, object content, JsonSerializerSettings jsonSerializerSettings = null, bool ignoreExceptions = _ignoreExceptions)
        {
            var resultContent = JsonConvert.SerializeObject(content, jsonSerializerSettings);
            var httpContent = new StringContent(resultContent, Encoding.UTF8, "application/json");
            httpContent.Headers.ContentType.CharSet = "";
            var httpResponseMessage = await httpClient.PutAsync(requestUri, httpContent);
            return await httpResponseMessage.HandleResponseAsync<TModelResult>(jsonSerializerSettings, ignoreExceptions);
        }

        private static async Task<TModelResult> HandleResponseAsync<TModelResult>(this HttpResponseMessage responseMessage, JsonSerializerSettings jsonSerializerSettings = null, bool ignoreExceptions = _ignoreExceptions)
        {
            #region Handle Authorization

            // The 401 check runs before ignoreExceptions is looked at, so an unauthorized response
            // throws even when the caller asked for failures to be ignored.
            if (!responseMessage.IsSuccessStatusCode)
            {
                if (responseMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    throw new System.Security.Authentication.InvalidCredentialException("User credentials couldn't be authenticated");
            }

            #endregion

            #region Handle exceptions or desirable status codes

            if (ignoreExceptions)
            {
                // On failure this yields default(TModelResult): null for reference models and
                // false for bool, so a 500 from an endpoint read as bool comes back as false.
                return responseMessage.IsSuccessStatusCode ? 
                    await responseMessage.Content.ReadAsync<TModelResult>(jsonSerializerSettings) : 
                    await Task.FromResult(default(TModelResult));
            }
            else
            {
                var content = responseMessage.EnsureSuccessStatusCodeOrThrowException().Content; //Will throw an exception if 400+ result.

                return await content.ReadAsync<TModelResult>(jsonSerializerSettings);
            }

            #endregion
        }

        private static async Task<TModelResult> ReadAsync<TModelResult>(this HttpContent content, JsonSerializerSettings jsonSerializerSettings = null)
        {
            var result = await content.ReadAsStringAsync();

            return typeof(TModelResult) == typeof(string) ?
                (TModelResult)(object)result :
                JsonConvert.DeserializeObject<TModelResult>(result, jsonSerializerSettings);
        }
    }
}
