/*
 * Carries one configurable question and its answer, identified by attribute and association ids,
 * with optional ordering, length and required settings. Answer holds text, CheckBoxAnswer holds a
 * boolean, and SelectedLookupItem holds one choice from Options.
 */
namespace GalroRix.Models;

public class AssociationRule
{
    public string Answer { get; set; }
    /// <summary>
    /// Starts as an empty string rather than null, unlike Answer.
    /// </summary>
    public string TelExtAnswer { get; set; } = string.Empty;
    public int? AssociationTypeCode { get; set; }
    public Guid? ParentPortalDistrictGuid { get; set; }
    public IEnumerable<LookupItem> Options { get; set; }
    public string DisplayName { get; set; }
    public int? EntityAttributeTypeId { get; set; }
    public int? EntityAttributeId { get; set; }
    public string ColumnName { get; set; }
    public int? EntityId { get; set; }
    public int? AssociationTypeId { get; set; }
    public int? Sequence { get; set; }
    public int? AssociationRuleId { get; set; }
    public bool? Required { get; set; }
    public int? MaxLength { get; set; }
    public LookupItem? SelectedLookupItem { get; set; }
    public bool CheckBoxAnswer { get; set; }
}
