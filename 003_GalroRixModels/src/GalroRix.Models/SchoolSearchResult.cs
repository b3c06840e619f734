/*
 * One school search hit with location, grade names, address, enrollment boundary and a Walker
 * flag; its string and list members start empty.
 */
namespace GalroRix.Models;

/// <summary>
/// Controller Method Response for <see cref="SchoolSearchRequest"/>.
/// </summary>
public class SchoolSearchResult
{
    public int LocationId { get; set; } 
    public string LocationName { get; set; } = string.Empty;
    public List<string> GradeNames { get; set; } = [];
    public Address Address { get; set; }
    public string EnrollmentBoundary { get; set; } = string.Empty;
    public bool Walker { get; set; }
}
