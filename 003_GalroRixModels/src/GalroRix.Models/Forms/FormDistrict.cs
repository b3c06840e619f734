/*
 * Describes a form as configured for a district and school year, with its response status,
 * optional school, grade, address-type, day and season targeting, behaviour flags and bounded
 * priority settings. The Range attributes take effect only when DataAnnotations validation runs,
 * for example through Validator or model binding. A null value passes these checks, so each
 * nullable priority may stay unset.
 */
namespace GalroRix.Models.Forms;

using System.ComponentModel.DataAnnotations;

public class FormDistrict
{
	#region Properties

	public long FormID { get; set; }

	public string FormName { get; set; } = null!;

	public string SchoolYear { get; set; } = null!;

	public long DistrictResponseID { get; set; }

	public string Status { get; set; } = null!;

	public long? FormCategoryID { get; set; }

	public long? CustomFieldID { get; set; }

	public string? SchoolIDs { get; set; }

	public string? GradeIDs { get; set; }

	public string? AddressType { get; set; }

	public string? RegularDays { get; set; }

	public string? EventOnlyText { get; set; }

	public string? Season { get; set; }

	public bool IsAddendumQuestion { get; set; }

	public bool AllowMultipleSelections { get; set; }

	public bool OverridingQuestion { get; set; }

	public bool IsResponseRequired { get; set; }

	public bool AllowFutureDateRequests { get; set; }

	public bool AllowMultipleFormInstances { get; set; }

	public bool AllowMultipleMostRecentFormInstances { get; set; }

	public bool AllowMultipleEarliestFormInstances { get; set; }

	/// <summary>
	/// Emergency priority must lie in 0..9; a value of 10 fails validation with the attached
	/// message.
	/// </summary>
	[Range(0, 9, ErrorMessage = "Invalid Emergency priorities.")]
	public int? EmergencyPriorityNumber { get; set; }

	/// <summary>
	/// Learning expectation priority has a wider range of 0..15, unlike the other priorities, which
	/// allow 0..9.
	/// </summary>
	[Range(0, 15, ErrorMessage = "Invalid Learning Expectation priorities.")]
	public int? LearningExpectationPriorityNumber { get; set; }

	[Range(0, 9, ErrorMessage = "Invalid General priorities.")]
	public int? GeneralPriorityNumber { get; set; }

	[Range(0, 9, ErrorMessage = "Invalid District priorities.")]
	public int? DistrictPriorityNumber { get; set; }

	[Range(0, 9, ErrorMessage = "Invalid School priorities.")]
	public int? SchoolPriorityNumber { get; set; }

	[Range(0, 9, ErrorMessage = "Invalid Route priorities.")]
	public int? RoutePriorityNumber { get; set; }

	/// <summary>
	/// Advance notification may be 0 to 90 days; 91 fails validation.
	/// </summary>
	[Range(0, 90, ErrorMessage = "Invalid advance notification days.")]
	public int? AdvanceNotificationDays { get; set; }

	/// <summary>
	/// Gets or sets the underlying form type ("Form", "Request", etc.).
	/// Used by the admin Forms list to render the form's display type.
	/// </summary>
	public string FormType { get; set; } = null!;

	#endregion
}
