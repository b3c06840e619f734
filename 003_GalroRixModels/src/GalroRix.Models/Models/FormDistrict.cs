/*
 * Links a form id to one district guid under its own id.
 */
namespace GalroRix.Models;

public struct FormDistrict
{
    public int FormDistrictId { get; set; }
    public int FormId { get; set; }
    public Guid ParentPortalDistrictGuid { get; set; }
}
