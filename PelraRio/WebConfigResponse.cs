/*
 * Reports success or failure, an error message and an untyped payload.
 */
using PelraRio;

namespace PelraRio
{
    public class WebConfigResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public object Payload { get; set; }
    }
}
