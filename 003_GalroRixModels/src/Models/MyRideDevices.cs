/*
 * Holds a device registration that must carry all three fields, and the settings for a live
 * vehicle connection over UDP.
 */
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class DeviceRegistration : RequestServiceBase
    {
        [JsonRequired]
        public string DeviceIdentifier { get; set; }
        [JsonRequired]
        public string FirebaseToken { get; set; }
        /// <summary>
        /// JsonRequired makes deserialization throw when UserId is missing, instead of leaving it
        /// at 0.
        /// </summary>
        [JsonRequired]
        public int UserId { get; set; }
    }
    public class LiveVehicleConnection
    {
        public bool UseRemote { get; set; }
        public string UDPAddress { get; set; }
        public int UDPPort { get; set; } = 11777;
    }
}
