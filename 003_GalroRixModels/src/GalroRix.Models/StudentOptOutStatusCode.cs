using System.ComponentModel.DataAnnotations;

namespace GalroRix.Models
{
    public enum StudentOptOutStatusCode
    {
        [Display(Name = "Opt In")]
        OPT_IN = 1,
        [Display(Name = "Opt Out")]
        OPT_OUT = 2
    }
}
