/*
 * Ties a connection id and a tenant id to a list of asset unique ids.
 */
namespace GalroRix.Models;

public class LiveVehicleConnection
{
    public string? ConnectionId { get; set; }
    public string? TenantId { get; set; }
    public List<string> AssetUniqueIds { get; set; }
}
