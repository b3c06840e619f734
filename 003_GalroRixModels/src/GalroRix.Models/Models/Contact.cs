/*
 * Holds an email, a phone and a name, and also offers the phone without a trailing extension
 * marker.
 */
#nullable enable
namespace GalroRix.Models;

public struct Contact
{
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Name { get; set; }

    public string FormattedPhone
    {
        get
        {
            if (Phone is null)
            {
                return null;
            }

            // Drops the last four characters, so "555-0100 ext." gives "555-0100 " with its space
            // kept.
            if (Phone.EndsWith("ext."))
            {
                return Phone[0..^4];
            }

            return Phone;
        }
    }
}
