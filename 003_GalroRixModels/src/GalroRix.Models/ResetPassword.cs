/*
 * Carries a previous and new password pair, both defaulting to empty strings.
 */
namespace GalroRix.Models
{
    public class ResetPassword
    {
        public string PreviousPassword { get; set; } = string.Empty;
        public string NewPassword { get; set; } = string.Empty;        
    }
}
