namespace GalroRix.Models;

/// <summary>
/// Lookup values of the district's student data.
/// </summary>
public static class MyRideLookup
{
    /// <summary>
    /// The kinds of answer an association rule asks for (AssociationRule.EntityAttributeTypeId).
    /// </summary>
    public enum EntityAttributeType
    {
        Date = 2,
        Telephone = 3,
        Email = 6,
    }
}
