namespace GalroRix.Models;

using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// Two-way mapping between local student IDs and external AVL student IDs.
/// </summary>
public class StudentAssociationCache
{
	/// <summary>
	/// Gets the external AVL student ID for the given local student ID.
	/// </summary>
	public Dictionary<long, long>? LocalToExternalIDs { get; private set; }

	/// <summary>
	/// Gets the local student ID for the given external AVL student ID.
	/// </summary>
	public Dictionary<long, long>? ExternalToLocalIDs { get; private set; }
}
