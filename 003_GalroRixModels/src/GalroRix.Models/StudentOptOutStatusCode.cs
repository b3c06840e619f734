/*
 * Opt-in and opt-out codes start at 1, so the default value 0 matches no member; OptedIn and
 * OptedOut alias the first two and share their display names.
 */
using System.ComponentModel.DataAnnotations;

namespace GalroRix.Models
{
    public enum StudentOptOutStatusCode
    {
        [Display(Name = "Opt In")]
        OptIn = 1,
        [Display(Name = "Opt Out")]
        OptOut = 2,
        [Display(Name = "Opt In")]
        OptedIn = OptIn,
        [Display(Name = "Opt Out")]
        OptedOut = OptOut
    }
}
