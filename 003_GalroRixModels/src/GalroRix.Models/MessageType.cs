/*
 * Describes a message type by id, optional code, type name and display name; Selected is skipped
 * by System.Text.Json serialization.
 */
using System;
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class MessageType
    {
        public int PortalTypeId { get; set; }
        public short? TypeCode { get; set; }
        public string? TypeName { get; set; }
        public string? DisplayName { get; set; }
        [JsonIgnore]
        public bool Selected { get; set; }
    }
}
