/*
 * Defines a form with its category, effective date window, structure text and audit fields.
 * Switches control multiple responses, public or anonymous use and sender notification, and the
 * form can carry its responses and students. Form is a struct, so assigning it copies every field,
 * while the two list references remain shared.
 */
#nullable enable
namespace GalroRix.Models;

public struct Form
{
    public int FormId { get; set; }
    public int FormCategoryId { get; set; }
    public string FormName { get; set; }
    public string FormDescription { get; set; }
    public DateTime? EffectiveStart { get; set; }
    public DateTime? EffectiveEnd { get; set; }
    public string? FormStructure { get; set; }
    public bool Active { get; set; }
    public string AddUser { get; set; }
    public DateTime AddDate { get; set; }
    public string? ModUser { get; set; }
    public DateTime? ModDate { get; set; }
    public int SavedFilterId { get; set; }
    public bool IsMultiResponse { get; set; }
    public bool ShouldStudentBeIncluded { get; set; }
    public bool NotifyFormSender { get; set; }
    public bool IsPublic { get; set; }
    public bool IsAnonymous { get; set; }
    public string? EmailList { get; set; }
    public string? CustomSuccessMessage { get; set; }
    public Guid? PublicId { get; set; }

    public IList<FormResponse>? FormResponses { get; set; }
    public IList<MyRideStudent>? Students { get; set; }
}
