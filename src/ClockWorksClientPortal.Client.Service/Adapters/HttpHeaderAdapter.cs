using System.Net.Http.Headers;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Adapters
{
    /// <summary>
    /// Extension helpers for HttpRequestHeaders, which can hold several values under one name.
    /// </summary>
    public static class HttpHeaderAdapter
    {
        /// <summary>
        /// Convenient extension method that removes the header with the defined name from this HttpRequestHeaders collection if
        /// it has a header with that name.
        /// </summary>
        public static void RemoveHeadersIfTheyExist(this HttpRequestHeaders headers, params string[] headersToRemove)
        {
            // An empty list does nothing. A null array passed explicitly throws here.
            foreach (var headerToRemove in headersToRemove)
            {
                if (headers.Contains(headerToRemove))
                    headers.Remove(headerToRemove);
            }
        }

        /// <summary>
        /// Adds the specified header, replacing it if it already exists.
        /// </summary>
        public static void AddHeaderOrReplaceIfExists(this HttpRequestHeaders headers, string name, string value)
        {
            if (headers.Contains(name))
                headers.Remove(name);

            // Add appends to an existing header rather than overwriting it, so without the removal
            // above a second value would be added alongside the old one.
            headers.Add(name, value);
        }
    }
}
