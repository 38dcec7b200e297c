/*
 * Wraps an HTTP status, a success flag set separately rather than derived from it, and an optional
 * parsed body of type T.
 */
using System.Net;

namespace AssetManagement.Core.Models.HealthCheck
{
    public class HealthCheckModel<T>
    {
        public HttpStatusCode StatusCode { get; set; } = default!;
        public bool IsSuccessStatusCode { get; set; }
        public T? Entity { get; set; }

        public HealthCheckModel()
        {
            
        }
    }
}
