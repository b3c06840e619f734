/*
 * Links a form to a district category, with category name and type, a multiple-responses flag,
 * sort index and optional details.
 */
namespace GalroRix.Models.Forms;

public class FormCategory
{
	#region Properties

	public long FormID { get; set; }

	public long DistrictCategoryID { get; set; }

	public string CategoryName { get; set; } = null!;

	public string CategoryType { get; set; } = null!;

	public bool AreMultipleResponsesAllowed { get; set; }

	public int SortIndex { get; set; }

	public string? CategoryDetails { get; set; }

	#endregion Properties
}
