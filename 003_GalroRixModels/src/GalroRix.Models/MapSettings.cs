/*
 * Holds map service keys and an optional expiry as a mutable value type, set through the
 * constructor or the property setters.
 */
using System;

namespace GalroRix.Models
{
    public struct MapSettings
    {
        public string? ApiKey { get; set; }
        public string? MapBoxKey { get; set; }
        public DateTimeOffset? Expires { get; set; }
        /// <summary>
        /// Callers may pass only the two keys; expires then defaults to null.
        /// </summary>
        public MapSettings(string? apiKey, string? mapBoxKey, DateTimeOffset? expires = null) =>
            (ApiKey, MapBoxKey, Expires) = (apiKey, mapBoxKey, expires);
    }
}
