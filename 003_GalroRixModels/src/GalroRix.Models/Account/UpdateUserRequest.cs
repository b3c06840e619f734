/*
 * Mutable record of a user's editable name, email and phone fields; records compare by value.
 */
namespace GalroRix.Models
{
    public record UpdateUserRequest
    {
        
        public string FirstName { get; set; }

        
        public string LastName { get; set; }

        
        public string Email { get; set; }

        
        public string PhoneNumber { get; set; }
    }
}
