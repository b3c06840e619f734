/*
 * Carries school search inputs: term, grade and program ids, an X/Y point, and district and street
 * text that start as empty strings.
 */
namespace GalroRix.Models;

/// <summary>
/// Request for School Search.
/// </summary>
public class SchoolSearchRequest
{
    public int TermId { get; set; }
    public int GradeId { get; set; }
    public int ProgramId { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public string DistrictId { get; set; } = string.Empty;
    public string StreetName { get; set; } = string.Empty;
    public string SuffixType { get; set; } = string.Empty;
}
