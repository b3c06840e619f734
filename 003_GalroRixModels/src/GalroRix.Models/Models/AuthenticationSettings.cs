/*
 * Groups the plain string settings for sign-in, sign-out and registration: endpoint addresses,
 * client id, response type, scope and redirect address.
 */
namespace GalroRix.Models;

public class AuthenticationSettings
{
    public string BaseUrl { get; set; }
    public string BaseLogoutUrl { get; set; }
    public string RegisterUrl { get; set; }
    public string TokenEndpoint { get; set; }
    public string ClientId { get; set; }
    public string ResponseType { get; set; }
    public string Scope { get; set; }
    public string RedirectUrl { get; set; }
}
