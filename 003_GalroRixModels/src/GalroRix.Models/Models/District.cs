/*
 * Lists a district for selection by guid, name, description and logo, with a Selected flag; these
 * text fields default to empty strings.
 */
#nullable enable
namespace GalroRix.Models;

public class District
{
    public bool Selected { get; set; }
    public string DistrictGuid { get; set; } = string.Empty;
    public string DistrictName { get; set; } = string.Empty;
    public string DistrictDescription { get; set; } = string.Empty;
    public string DistrictLogo { get; set; } = string.Empty;
    public string ProxyLocation { get; set; }
}
