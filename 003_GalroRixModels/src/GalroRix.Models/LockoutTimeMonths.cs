/*
 * Each value equals its lockout length in months, so casting to int gives the count.
 */
namespace GalroRix.Models
{
    public enum LockoutTimeMonths
    {
        TWELVE_MONTHS = 12,
        SIX_MONTHS = 6,
        THREE_MONTHS = 3,
        ONE_MONTH = 1
    }
}
