using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    /// <summary>
    /// Better know as an Organization.  Represents the UniqueId of a district from PORTAL_DISTRICT table
    /// </summary>
    public partial class MyRideDistrict
    {
        /// <summary>
        /// Reads Guid.Empty when never assigned; a Guid cannot be null.
        /// </summary>
        public Guid UniqueId { get; set; }
    }
}
