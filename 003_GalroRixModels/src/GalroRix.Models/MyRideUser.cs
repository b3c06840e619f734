/*
 * Holds a signed-in user with the groups they belong to and their multi-factor choices, where each
 * group has an identifier, a name and a proxy URL.
 */
namespace GalroRix.Models;

public class MyRideUser
{
    public Guid UserGuid { get; set; }
    public IList<MyRideUserGroup> Groups { get; set; } = new List<MyRideUserGroup>();
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    /// <summary>
    /// Name is built from the two name parts without being stored, and it is still serialized
    /// because JsonIgnore is absent.
    /// </summary>
    public string Name => $"{FirstName} {LastName}";
    public string? Email { get; set; }
    public bool IsBetaUser { get; set; }
    public string? PhoneNumber { get; set; }
    public List<string> AvailableMfaOptions { get; set; } = new ();
    public string? SelectedMfa { get; set; }
}

public class MyRideUserGroup
{
    public string GroupGuid { get; set; }

    public string Name { get; set; }

    public string ProxyUrl { get; set; }

    /// <summary>
    /// proxyUrl defaults to an empty string rather than null.
    /// </summary>
    public MyRideUserGroup(string groupGuid, string name, string proxyUrl = "")
    {
        GroupGuid = groupGuid;
        Name = name;
        ProxyUrl = proxyUrl;
    }
}
