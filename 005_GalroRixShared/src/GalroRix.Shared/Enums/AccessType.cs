namespace GalroRix.Shared.Enums;

/// <summary>
/// The access the roles listed on a form control have to it.
/// </summary>
public enum AccessType {
    /// <summary>
    /// No role restriction.
    /// </summary>
    None = 0,
}
