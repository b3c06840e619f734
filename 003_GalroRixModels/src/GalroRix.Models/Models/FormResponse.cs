/*
 * Records one submitted response to a form, optionally tied to a student, an external user guid or
 * a responder email, with properties that link its form and students.
 */
#nullable enable
namespace GalroRix.Models;

public class FormResponse
{
    public int FormResponseId { get; set; }
    public int FormId { get; set; }
    public string? Response { get; set; }
    public int? StudentId { get; set; }
    public Guid? ExtUserGuid { get; set; }
    public DateTime Submitted { get; set; }
    public bool PublicSubmission { get; set; }
    public string? ResponderEmail { get; set; }

    public virtual Form Form { get; set; }
    public virtual MyRideStudent Student { get; set; }
    public virtual IList<MyRideStudent> Students { get; set; }
}
