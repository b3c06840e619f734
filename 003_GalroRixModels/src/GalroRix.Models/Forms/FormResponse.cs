/*
 * Holds the targeting and behaviour settings for a form category's custom field, using the same
 * flag names as FormDistrict. Here CustomFieldID and AddressType are required and LocalID is
 * optional.
 */
namespace GalroRix.Models.Forms;

public class FormResponse
{
	#region Properties

	public long FormCategoryID { get; set; }

	public long CustomFieldID { get; set; }

	public long? LocalID { get; set; }

	public string? SchoolIDs { get; set; }

	public string? GradeIDs { get; set; }

	public string AddressType { get; set; } = null!;

	public string? RegularDays { get; set; }

	public bool IsAddendumQuestion { get; set; }

	public bool AllowMultipleSelections { get; set; }

	public bool OverridingQuestion { get; set; }

	public bool IsResponseRequired { get; set; }

	public bool AllowFutureDateRequests { get; set; }

	#endregion Properties
}
