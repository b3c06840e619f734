namespace GalroRix.Models;

/// <summary>
/// A user's role, keyed 1..10 (LegacyRoleValues holds the values it had before).
/// </summary>
public enum Role
{
	Driver = 1,
}
