/*
 * Names a form category with its id and numeric code.
 */
#nullable enable
namespace GalroRix.Models;

public struct FormCategory
{
    public int FormCategoryId { get; set; }
    public string FormCategoryName { get; set; }
    public int FormCategoryCode { get; set; }
}
