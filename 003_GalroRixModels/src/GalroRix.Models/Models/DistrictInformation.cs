/*
 * Describes an app and its district: names, guids, contact, address, logo, search switches and an
 * optional DistrictConfiguration. Equality covers the identifying text, the guids, the two search
 * switches, the logo, the attribute id and the nested configuration. Contact, Address, IsInternal
 * and IsVisibleInSearch take no part.
 */
#nullable enable
namespace GalroRix.Models;

public class DistrictInformation
{
    public Guid? AppGuid { get; set; }

    public string? AppDescription { get; set; }

    public string? AppName { get; set; }

    public string? DistrictGuid { get; set; }

    public string? DistrictName { get; set; }

    public string? DistrictDescription { get; set; }

    public Contact? Contact { get; set; }

    public string? DistrictMessage { get; set; }

    public bool EnableSchoolSearch { get; set; }

    public bool EnableTransSearch { get; set; }

    public Address? Address { get; set; }

    public string? Logo { get; set; }

    public int? AppAttributeId { get; set; }

    public bool IsInternal { get; set; }

    public bool IsVisibleInSearch { get; set; }

    public DistrictConfiguration? DistrictConfiguration { get; set; }

    /// <summary>
    /// Returns false for null and otherwise passes the argument to the private overload.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }

        return Equals((DistrictInformation)obj);
    }

    private bool Equals(DistrictInformation other)
    {
        if (AppGuid == other.AppGuid
            && AppDescription == other.AppDescription
            && AppName == other.AppName
            && DistrictGuid == other.DistrictGuid
            && DistrictName == other.DistrictName
            && DistrictDescription == other.DistrictDescription
            && DistrictMessage == other.DistrictMessage
            && EnableSchoolSearch == other.EnableSchoolSearch
            && EnableTransSearch == other.EnableTransSearch
            && Logo == other.Logo
            && AppAttributeId == other.AppAttributeId)
        {
            // Two missing configurations count as equal. If only one side has a configuration, the
            // result is false, either through the null-coalescing fallback or because
            // DistrictConfiguration.Equals rejects null.
            if (DistrictConfiguration == null && other.DistrictConfiguration == null)
            {
                return true;
            }
            else
            {
                return other.DistrictConfiguration?.Equals(DistrictConfiguration) ?? false;
            }
        }

        return false;
    }

    /// <summary>
    /// Combines the same values that Equals checks, with the configuration adding its own
    /// field-based hash, or a fixed value when it is null, so equal objects hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        var hc = new HashCode();
        hc.Add(AppGuid);
        hc.Add(AppDescription);
        hc.Add(AppName);
        hc.Add(DistrictGuid);
        hc.Add(DistrictName);
        hc.Add(DistrictDescription);
        hc.Add(DistrictMessage);
        hc.Add(EnableSchoolSearch);
        hc.Add(EnableTransSearch);
        hc.Add(Logo);
        hc.Add(AppAttributeId);
        hc.Add(DistrictConfiguration);
        return hc.ToHashCode();
    }
}
