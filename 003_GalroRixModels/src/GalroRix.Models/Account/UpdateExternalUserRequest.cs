/*
 * Mutable record of user fields to update, keyed by user and app GUIDs, carrying both new and old
 * user names; the nullable Active stays null when unset.
 */
using System;

namespace GalroRix.Models
{
    public record UpdateExternalUserRequest
    {
        
        public Guid UserGuid { get; set; }

        
        public Guid AppGuid { get; set; }

        
        public string UserName { get; set; }

        
        public string OldUserName { get; set; }

        
        public string FirstName { get; set; }

        
        public string LastName { get; set; }

        
        public string PhoneNumber { get; set; }

        
        public bool? Active { get; set; }
    }
}
