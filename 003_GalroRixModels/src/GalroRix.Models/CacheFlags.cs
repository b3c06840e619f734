using System;
namespace GalroRix.Models
{
    /// <summary>
    /// Specifies cache level settings for per-request objects
    /// </summary>
    [Flags]
    public enum CacheFlags
    {
        /// <summary>
        /// Flag used to indicate this request requests default cache behavior
        /// </summary>
        Default             = 0x01,

        /// <summary>
        /// Flag that is set to indicate the request does not want to accept cached or persisted data
        /// </summary>
        NoCache             = 0x02,

        /// <summary>
        /// Flag set that indicates to the handler that a cached or persisted value should not be saved for this request.
        /// </summary>
        NoStore             = 0x04
    };
}
