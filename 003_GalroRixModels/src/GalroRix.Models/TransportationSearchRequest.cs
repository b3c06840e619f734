/*
 * Transportation search inputs: an X/Y point, a run date, a distance, and grade, program, location
 * and term ids.
 */
namespace GalroRix.Models;

/// <summary>
/// Transportation Search request.
/// </summary>
public class TransportationSearchRequest
{
    public double X { get; set; }
    public double Y { get; set; }
    public DateTime RunDate { get; set; }
    public double Distance { get; set; }
    public int GradeId { get; set; }
    public int ProgramId { get; set; }
    public int LocationId { get; set; }
    public int TermId { get; set; }
}
