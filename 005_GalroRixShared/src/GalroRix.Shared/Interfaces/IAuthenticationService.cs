/*
 * Declares one asynchronous logout operation for implementers to provide.
 */
namespace GalroRix.Shared.Interfaces;

public interface IAuthenticationService {
    ValueTask LogoutAsync ();
}
