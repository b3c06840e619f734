namespace GalroRix.Shared.Models;

/// <summary>
/// Represents account operations such as linking and unlinking accounts.
/// </summary>
public enum AccountOperations {
    /// <summary>
    /// No operation.
    /// </summary>
    None,

    /// <summary>
    /// Link destination account.
    /// </summary>
    AddAccount,

    /// <summary>
    /// Remove the account.
    /// </summary>
    RemoveAccount,

    /// <summary>
    /// Generate join code for the account.
    /// </summary>
    GenerateJoinCode
}
