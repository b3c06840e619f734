/*
 * Carries a verification code together with the new and the previous email address.
 */
#nullable enable
namespace GalroRix.Models;

public record EmailChangeVerificationRequest
{
    public string? VerificationCode { get; set; }

    public string? Email { get; set; }

    public string? OldEmail { get; set; }
}
