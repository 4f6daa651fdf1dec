/*
 * Exception that carries an HTTP status code beside its message; the constructor sets the code,
 * which stays writable afterwards.
 */
using System;
using System.Net;

namespace MitaLix.ClockWorksClientPortal.Entity.Common.Exceptions
{
    public class HttpRequestExtendedException : Exception
    {
        public HttpStatusCode StatusCode { get; set; }

        public HttpRequestExtendedException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }
    }
}
