using Microsoft.AspNetCore.Components.WebAssembly.Http;

namespace GalroRix.Shared.Utilities;

/// <summary>
/// Message handler of the live vehicle hub connection: in the browser its requests carry the hub's cookies
/// (the affinity cookie that keeps the negotiate and the transport on one server).
/// </summary>
public class SignalRHandler : DelegatingHandler
{
    public SignalRHandler(HttpMessageHandler innerHandler) : base(innerHandler)
    {
    }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (OperatingSystem.IsBrowser())
        {
            request.SetBrowserRequestCredentials(BrowserRequestCredentials.Include);
        }

        return base.SendAsync(request, cancellationToken);
    }
}
