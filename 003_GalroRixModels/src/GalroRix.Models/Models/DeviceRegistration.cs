/*
 * Pairs a device platform and handle with a list of tags.
 */
#nullable enable
namespace GalroRix.Models;

public class DeviceRegistration
{
    public string Platform { get; set; }
    public string Handle { get; set; }
    public IList<string> Tags { get; set; }
}
