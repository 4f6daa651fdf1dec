/*
 * Turns a non-success HTTP response into HttpRequestExtendedException carrying the status code. A
 * successful response is handed back as-is, so callers can chain onto it.
 */
using System;
using System.Net.Http;
using MitaLix.ClockWorksClientPortal.Entity.Common.Exceptions;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Adapters
{
    public static class HttpResponseMessageExtensions
    {
        public static HttpResponseMessage EnsureSuccessStatusCodeOrThrowException(this HttpResponseMessage responseMessage)
        {
            if (responseMessage.IsSuccessStatusCode)
                return responseMessage;

            Console.WriteLine(responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult());

            responseMessage.Content?.Dispose();
            // For a 404 the message reads like "NotFound Not Found": the enum name, then the
            // server's reason phrase.
            throw new HttpRequestExtendedException(responseMessage.StatusCode, $"{responseMessage.StatusCode} {responseMessage.ReasonPhrase}");
        }
    }
}
