/*
 * Describes a message category by id, name and description; Selected is skipped by
 * System.Text.Json when serializing and deserializing.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class MessageCategory
    {
        public int PortalMsgCategoryId { get; set; }
        public string? CategoryName { get; set; }
        public string? CategoryDescription { get; set; }
        [JsonIgnore]
        public bool Selected { get; set; }
    }
}
