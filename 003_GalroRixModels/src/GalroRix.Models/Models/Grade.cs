/*
 * Lists a grade's id, name, optional walk limit and sort sequence.
 */
namespace GalroRix.Models;

public class Grade
{
    public int GradeId { get; set; }
    public string GradeName { get; set; }
    public decimal? WalkLimit { get; set; }
    public int Seq { get; set; }
}
