/*
 * Exposes the error boundary's currently caught exception as a public read-only property.
 */
using Microsoft.AspNetCore.Components.Web;

namespace GalroRix.Shared.Extensions;

public class CustomErrorBoundary : ErrorBoundary
{
    public Exception? ThrownException => CurrentException;
}
