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
        NoStore             = 0x04,

        /// <summary>
        /// Flag used to indicate a cached or persisted value may answer this request (the default of the network calls)
        /// </summary>
        FromCache           = 0x08,

        /// <summary>
        /// Flags set to indicate the request skips any cached or persisted value and goes to the network
        /// </summary>
        SkipCache           = 0x10,
        /// <summary>
        /// Each member is its own single bit, so flags combine with |: NoCache | NoStore is 0x06.
        /// Default is 0x01, not zero, so a value of 0 matches no named flag.
        /// </summary>
        BypassCache         = 0x20,
        ForceRefresh        = 0x40,
        Refresh             = 0x80,
        DontUseCache        = 0x100,
        skipAllCache        = 0x200,

        /// <summary>
        /// Flags set to indicate the request prefers a cached or persisted value
        /// </summary>
        CacheOnly           = 0x400,
        UseCache            = 0x800,
        useLocalStorage     = 0x1000,
        LoadCacheThenNetwork = 0x2000,
        CheckForCachedItem  = 0x4000,
        OfflineProxy        = 0x8000,
        /// <summary>
        /// Long holds the highest bit in use, so a new member would take 0x20000.
        /// </summary>
        Long                = 0x10000
    };
}
