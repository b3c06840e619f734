namespace GalroRix.Models;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System;
using System.Text.Json.Serialization;

/// <summary>
/// Represents a program attended by students, with a sort index for display and management purposes.
/// </summary>
public class Program
{
	/// <summary>
	/// the three defaults required for the program to operate.
	/// </summary>
	public static readonly IReadOnlyList<Program> Defaults = new ReadOnlyCollection<Program>([
		new Program { SortIndex = int.MinValue + 1, ProgramName = "Regular Term", Kind = EventKind.CalendarEvent, },
		new Program { SortIndex = int.MinValue + 2, ProgramName = "Joint Visit", Kind = EventKind.JointVisit, },
		new Program { SortIndex = int.MinValue + 3, ProgramName = "Other", Kind = EventKind.OtherVisit, }
	]);

	public required string ProgramName { get; set; }
	public required EventKind Kind { get; set; }
	/// <summary>
	/// A null SortIndex is allowed, so ordering code must place nulls explicitly.
	/// </summary>
	public int? SortIndex { get; set; }
}

public class SchoolSearchResult
{
	public required Location SchoolLocation { get; set; }
	public string? Program { get; set; }
}

public class SchoolSearchRequest
{
	public required Address Address { get; set; }
	public required DateOnly FromDate { get; set; }
	public required DateOnly ThroughDate { get; set; }
	public bool ReturningAll { get; set; } = false;
	public bool AlreadyHadAvailability { get; set; } = false;
}
