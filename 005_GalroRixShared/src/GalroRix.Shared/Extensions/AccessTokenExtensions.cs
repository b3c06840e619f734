using System.IdentityModel.Tokens.Jwt;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.DependencyInjection;
using GalroRix.Shared.Interfaces;

namespace GalroRix.Shared.Extensions;

/// <summary>
/// Reads the district groups of the signed-in user from the access token.
/// </summary>
public static class AccessTokenExtensions
{
    private const string GROUPS_CLAIM = "groups";
    private const string SELECTED_DISTRICT_KEY = "selected_district";

    /// <summary>
    /// Gets the district GUIDs of the token's groups claim; empty when the token has none or cannot be read.
    /// </summary>
    public static List<string> GetGroupsFromToken(this AccessToken token)
    {
        if (string.IsNullOrEmpty(token?.Value))
        {
            return [];
        }

        try
        {
            var jwt = new JwtSecurityTokenHandler().ReadJwtToken(token.Value);
            return jwt.Claims.Where(c => c.Type == GROUPS_CLAIM && !string.IsNullOrEmpty(c.Value)).Select(c => c.Value).ToList();
        }
        catch (ArgumentException)
        {
            return [];
        }
    }

    /// <summary>
    /// Gets the current district: the one saved by ChangeDistrict when the token's groups hold it, else the first group, else "".
    /// </summary>
    public static async Task<string> GetCurrentGroup(this AccessToken token)
    {
        var groups = token.GetGroupsFromToken();
        if (groups.Count == 0)
        {
            return string.Empty;
        }

        var simpleSettings = SharedServiceExtensions.ServiceProvider?.GetService<ISimpleSettings>();
        if (simpleSettings is not null
            && (await simpleSettings.GetItem<string>(SELECTED_DISTRICT_KEY)).TryGetSettingIfNotExpires(out var selectedDistrict)
            && groups.FirstOrDefault(g => string.Equals(g, selectedDistrict, StringComparison.OrdinalIgnoreCase)) is string group)
        {
            return group;
        }

        return groups[0];
    }

    /// <summary>
    /// Returns true when the token's groups contain the district.
    /// </summary>
    public static bool HasAccessToDistrict(this AccessToken token, string districtId)
        => token.GetGroupsFromToken().Contains(districtId, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Returns true when the token's groups hold at least one district.
    /// </summary>
    public static bool HasAtLeastOneDistrict(this AccessToken token)
        => token.GetGroupsFromToken().Count > 0;
}
