/*
 * Fakes the HTTP server for service tests: a test registers answers by path with Answer, the
 * services send through an HttpClient built on this handler, and SendAsync logs each request and
 * replies from those answers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    /// <summary>
    /// Stands in for the portal API inside a unit test: records each request and answers with the status and JSON a test gives it.
    /// </summary>
    public class RecordingHandler : HttpMessageHandler
    {
        /// <summary>
        /// Keys are "/" plus the given path, compared ignoring case, so "NotificationTemplate" and
        /// "notificationtemplate" hit the same entry; registering a path again replaces its answer.
        /// </summary>
        private readonly Dictionary<string, (HttpStatusCode Status, string Json)> _answers = new Dictionary<string, (HttpStatusCode, string)>(StringComparer.OrdinalIgnoreCase);

        public List<(HttpMethod Method, string PathAndQuery, string Body, HttpRequestHeaders Headers)> Requests { get; } = new List<(HttpMethod, string, string, HttpRequestHeaders)>();

        /// <summary>
        /// A string value is sent as the raw body, so "" yields an empty body; any other value is
        /// serialized to JSON with Newtonsoft's defaults.
        /// </summary>
        public void Answer(string path, object value, HttpStatusCode status = HttpStatusCode.OK)
            => _answers["/" + path] = (status, value as string ?? JsonConvert.SerializeObject(value));

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            lock (Requests)
                Requests.Add((request.Method, request.RequestUri.PathAndQuery, body, request.Headers));

            // Lookup uses AbsolutePath, which drops the query, so an answer for "admin/x" also
            // serves "/admin/x?id=2"; paths never answered get 404 with an empty body.
            var (status, json) = _answers.TryGetValue(request.RequestUri.AbsolutePath, out var found) ? found : (HttpStatusCode.NotFound, "");
            return new HttpResponseMessage(status) { Content = new StringContent(json) };
        }
    }
}
